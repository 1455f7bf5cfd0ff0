/*
 * Holds one frame's pixels as Color32 values with its width and height.
 */
using UnityEngine;

namespace EM_Moments.Encoder
{
    public class GifFrame
    {
        public int Width;
        public int Height;
        public Color32[] Data;
    }
}
