using UnityEngine;
using UnityEngine.SceneManagement;

namespace Avvio
{
    /// <summary>
    /// The game's scenes, built in code as their scene files would build them (engine scenes are not written).
    /// The tests build through the same methods, so they join the game's objects as the program does.
    /// </summary>
    public static class Scena
    {
        /// <summary>The first scene of the build settings.</summary>
        public const string Iniziale = "Iniziale";

        /// <summary>Registers the scenes of the build settings and makes the first one active.</summary>
        public static void Prepara()
        {
            SceneManager.RegistraScena(Iniziale, CostruisciPrimaScena);
            SceneManager.ImpostaScenaIniziale(Iniziale);
        }

        /// <summary>Builds the objects of the first scene.</summary>
        public static void CostruisciPrimaScena()
        {
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        }
    }
}
