// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): a haptic device that only logs. Each haptic is
// written with Debug.Log and recorded, in order, for the host and tests.
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Failure, LightImpact, MediumImpact, HeavyImpact }

    public static class MMVibrationManager
    {
        static readonly List<HapticTypes> registro = new List<HapticTypes>();

        static MMVibrationManager() { Motore.RegistraAzzeramento(registro.Clear); }

        public static void Haptic(HapticTypes type)
        {
            registro.Add(type);
            Debug.Log("Haptic: " + type);
        }

        /// <summary>Host side: the haptics played since the last Motore.Azzera, in order.</summary>
        public static IReadOnlyList<HapticTypes> Registro { get { return registro; } }
    }
}
