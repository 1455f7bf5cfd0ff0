// Stand-in for Unity's ParticleSystem (UnityEngine ParticleSystemModule). No particle is simulated or drawn:
// a system keeps its settings, and after Play it is playing for its start delay plus its duration of game
// time (scaled by simulationSpeed), or until stopped when it loops; it does not play on awake, and stops when
// its object is deactivated. Play and Stop reach the child systems.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        /// <summary>A value that is a constant here (Unity's curve and random modes are not used by the game).</summary>
        [Serializable]
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        /// <summary>A handle on the system's main settings: what is set on it is set on the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem sistema;
            internal MainModule(ParticleSystem s) { sistema = s; }
            public float duration { get { return sistema.durata; } set { sistema.durata = Mathf.Max(0.05f, value); } }
            public bool loop { get { return sistema.ciclo; } set { sistema.ciclo = value; } }
            public float simulationSpeed { get { return sistema.velocita; } set { sistema.Avanza(); sistema.velocita = Mathf.Max(0f, value); } }
        }

        /// <summary>A handle on the system's emission: what is set on it is set on the system.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem sistema;
            internal EmissionModule(ParticleSystem s) { sistema = s; }
            public bool enabled { get { return sistema.emette; } set { sistema.emette = value; } }
            public MinMaxCurve rateOverTime { get { return sistema.frequenza; } set { sistema.frequenza = value; } }
        }

        // Unity's defaults for a new system: 5 s, looping, ten particles a second.
        float durata = 5f, velocita = 1f, ritardo;
        bool ciclo = true, emette = true;
        MinMaxCurve frequenza = 10f;

        // Playback state (not serialized: a copy starts stopped). trascorso is simulated time since Play.
        [NonSerialized] bool suona;
        [NonSerialized] float trascorso, ultimoIstante;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>The delay before emission starts, in seconds (Unity's older startDelay property).</summary>
        public float startDelay { get { return ritardo; } set { ritardo = Mathf.Max(0f, value); } }

        public bool isPlaying { get { Avanza(); return suona; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem s in Sistemi(withChildren))
            {
                if (s.suona || !s.gameObject.activeInHierarchy) continue;
                s.suona = true;
                s.trascorso = 0f;
                s.ultimoIstante = Time.time;
            }
        }

        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem s in Sistemi(withChildren)) s.suona = false; }

        /// <summary>Removes the live particles; the system goes on playing if it was.</summary>
        public void Clear() { }
        public void Clear(bool withChildren) { }

        ParticleSystem[] Sistemi(bool figli) { return figli ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

        void Avanza()
        {
            float ora = Time.time;
            if (gameObject == null || !gameObject.activeInHierarchy) suona = false;
            if (suona) trascorso += (ora - ultimoIstante) * velocita;
            ultimoIstante = ora;
            if (suona && !ciclo && trascorso >= ritardo + durata) suona = false;
        }
    }
}
