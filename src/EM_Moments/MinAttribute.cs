/*
 * Property attribute holding a minimum float, fixed once by its constructor.
 */
using UnityEngine;

namespace EM_Moments
{

    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }

}
