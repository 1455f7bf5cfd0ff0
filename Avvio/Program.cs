using System;
using System.Globalization;
using UnityEngine;

namespace Avvio
{
    /// <summary>
    /// The start: does the engine's part. It builds the first scene in code as the scene file would, runs the
    /// frame loop for the seconds asked (10 by default), then quits the player as Unity does.
    /// Usage: dotnet run --project Avvio -- [seconds]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            float secondi = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
            Scena.Prepara();
            Scena.CostruisciPrimaScena();
            Motore.Esegui(secondi);
            Motore.Esci();
            Console.WriteLine("Ran " + Time.frameCount + " frames in " + secondi.ToString(CultureInfo.InvariantCulture) + " s of game time; " + Motore.Errori + " errors logged.");
            return 0;
        }
    }
}
