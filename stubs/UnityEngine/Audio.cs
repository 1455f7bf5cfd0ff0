// Stand-in for Unity's audio (UnityEngine AudioModule): AudioClip and AudioSource. Nothing sounds: a source
// keeps its settings and is playing for its clip's length, scaled by pitch, as the player's real (unscaled)
// time runs, as Unity's audio does; a one-shot keeps isPlaying true for its own length too.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // A placeholder from Resources lasts one second unless the host made the clip with Create.
        int campioni = 44100, canali = 1, frequenza = 44100;

        AudioClip() { }

        public float length { get { return frequenza <= 0 ? 0f : (float)campioni / frequenza; } }
        public int samples { get { return campioni; } }
        public int channels { get { return canali; } }
        public int frequency { get { return frequenza; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, campioni = Mathf.Max(0, lengthSamples), canali = channels, frequenza = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get { return spaziale; } set { spaziale = Mathf.Clamp01(value); } }
        public float volume { get { return volumeSorgente; } set { volumeSorgente = Mathf.Clamp01(value); } }

        public float pitch
        {
            get { return intonazione; }
            set { Avanza(); intonazione = Mathf.Clamp(value, -3f, 3f); }
        }

        float spaziale, volumeSorgente = 1f, intonazione = 1f;

        // Playback state (not serialized: a copy starts silent). posizione is the time inside the clip.
        [NonSerialized] bool suona, inPausa;
        [NonSerialized] float posizione, ultimoIstante, inizioRitardato = -1f, fineColpiSingoli = -1f;

        /// <summary>Whether the clip, or a one-shot, is sounding now.</summary>
        public bool isPlaying
        {
            get
            {
                Avanza();
                return suona || fineColpiSingoli > Time.unscaledTime;
            }
        }

        /// <summary>The playback position in the clip, in seconds.</summary>
        public float time
        {
            get { Avanza(); return suona || inPausa ? posizione : 0f; }
            set { Avanza(); posizione = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length); }
        }

        public void Play()
        {
            inizioRitardato = -1f;
            if (clip == null || !isActiveAndEnabled) return;
            suona = true;
            inPausa = false;
            posizione = intonazione < 0 ? clip.length : 0f;
            ultimoIstante = Time.unscaledTime;
        }

        public void PlayDelayed(float delay)
        {
            Play();
            if (!suona) return;
            inizioRitardato = Time.unscaledTime + Mathf.Max(0f, delay);
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled || intonazione == 0f) return;
            float fine = Time.unscaledTime + clip.length / Mathf.Abs(intonazione);
            fineColpiSingoli = Mathf.Max(fineColpiSingoli, fine);
        }

        public void Stop()
        {
            suona = inPausa = false;
            posizione = 0f;
            inizioRitardato = fineColpiSingoli = -1f;
        }

        public void Pause()
        {
            Avanza();
            if (!suona) return;
            suona = false;
            inPausa = true;
        }

        public void UnPause()
        {
            if (!inPausa) return;
            inPausa = false;
            suona = true;
            ultimoIstante = Time.unscaledTime;
        }

        /// <summary>Moves the position on by the real time passed since the last look, times the pitch.</summary>
        void Avanza()
        {
            float ora = Time.unscaledTime;
            if (!suona) { ultimoIstante = ora; return; }
            float da = Mathf.Max(ultimoIstante, inizioRitardato);
            ultimoIstante = ora;
            if (ora <= da) return;
            float lunghezza = clip == null ? 0f : clip.length;
            posizione += (ora - da) * intonazione;
            if (posizione >= 0f && posizione < lunghezza) return;
            if (loop && lunghezza > 0f) posizione = (posizione % lunghezza + lunghezza) % lunghezza;
            else { suona = false; posizione = 0f; }
        }

        // A source plays its clip when it wakes or is enabled with playOnAwake set; disabling it stops it.
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }
    }
}
