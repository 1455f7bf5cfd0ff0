// Stand-in for Master Audio (DarkTonic.MasterAudio): a sound manager with no output. It records the named sounds
// played, in order, and keeps bus volumes; the game's sounds are all 2D, tied to no transform, so none is stopped by transform.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        static readonly List<string> riprodotti = new List<string>();
        static readonly Dictionary<string, float> volumiBus = new Dictionary<string, float>();

        static MasterAudio() { Motore.RegistraAzzeramento(() => { riprodotti.Clear(); volumiBus.Clear(); }); }

        /// <summary>Plays a sound group by name, as a 2D sound.</summary>
        public static void PlaySound(string sType) { riprodotti.Add(sType); }

        /// <summary>Stops the sounds that follow or were played at a transform: PlaySound's 2D sounds are not among them.</summary>
        public static void StopAllSoundsOfTransform(Transform sourceTrans) { }

        /// <summary>Sets a bus volume, from 0 to 1.</summary>
        public static void SetBusVolumeByName(string busName, float newVolume) { volumiBus[busName] = Mathf.Clamp01(newVolume); }

        /// <summary>Host side: the names of the sounds played since the last Motore.Azzera, in order.</summary>
        public static IReadOnlyList<string> Riprodotti { get { return riprodotti; } }

        /// <summary>Host side: a bus volume, 1 until set.</summary>
        public static float VolumeBus(string busName) { return volumiBus.TryGetValue(busName, out float v) ? v : 1f; }
    }
}
