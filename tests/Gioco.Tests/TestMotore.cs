using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gioco.Tests
{
    /// <summary>
    /// Base of every test: the engine stand-in and the game's singletons are static, so each test starts from
    /// an empty loop, time zero and a data folder of its own.
    /// </summary>
    public abstract class TestMotore : IDisposable
    {
        protected readonly string cartellaDati;

        static string CartellaRisorse([CallerFilePath] string questoFile = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(questoFile), "..", "..", "002_EasyMobile", "Resources"));
        }

        protected TestMotore()
        {
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", CartellaRisorse());
            cartellaDati = Path.Combine(Path.GetTempPath(), "gioco-test-" + Guid.NewGuid().ToString("N"), "dati");
            Directory.CreateDirectory(cartellaDati);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", cartellaDati);
            Motore.Azzera();
        }

        public virtual void Dispose()
        {
            Motore.Azzera();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            try { Directory.Delete(Path.GetDirectoryName(cartellaDati), true); } catch (IOException) { }
        }
    }
}
