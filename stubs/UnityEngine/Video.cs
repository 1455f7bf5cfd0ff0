// Stand-in for Unity's video player (UnityEngine.Video, VideoModule). Nothing is decoded or shown: Prepare
// completes on the next frame, a playing video's time runs with the player's real (unscaled) time, and at
// the clip's end it fires loopPointReached, then starts over when looping or stops. Plays on enable when
// playOnAwake is set, as Unity's does; disabling it stops it.
using System;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }

    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2, APIOnly = 3 }

    /// <summary>A video asset; a placeholder from Resources lasts ten seconds.</summary>
    public sealed class VideoClip : Object
    {
        double durata = 10.0;

        VideoClip() { }

        public double length { get { return durata; } }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public VideoClip clip { get; set; }
        public VideoSource source { get; set; }
        /// <summary>A video by address: nothing is fetched; it plays for ten seconds, like a placeholder clip.</summary>
        public string url { get; set; }
        public RenderTexture targetTexture { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;

        AudioSource[] sorgentiAudio = new AudioSource[1];

        // Playback state (not serialized: a copy starts stopped).
        [NonSerialized] bool preparato, suona;
        [NonSerialized] int framePreparazione = -1;
        [NonSerialized] double tempo;
        [NonSerialized] float ultimoIstante;

        public bool isPrepared { get { Aggiorna(); return preparato; } }
        public bool isPlaying { get { Aggiorna(); return suona; } }
        public double length { get { return source == VideoSource.Url ? (string.IsNullOrEmpty(url) ? 0.0 : 10.0) : clip != null ? clip.length : 0.0; } }
        public double time { get { Aggiorna(); return tempo; } set { Aggiorna(); tempo = Math.Clamp(value, 0.0, length); } }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
            if (trackIndex >= sorgentiAudio.Length) Array.Resize(ref sorgentiAudio, trackIndex + 1);
            sorgentiAudio[trackIndex] = source;
        }

        public void Prepare()
        {
            if (preparato || framePreparazione >= 0) return;
            if (length <= 0.0) { Debug.LogWarning("VideoPlayer cannot prepare: no clip or address is set"); return; }
            framePreparazione = Time.frameCount;
        }

        /// <summary>Starts playing, preparing first if needed (the time runs once it is prepared).</summary>
        public void Play()
        {
            if (!isActiveAndEnabled) return;
            Prepare();
            if (length <= 0.0) return;
            Aggiorna();
            suona = true;
            ultimoIstante = Time.unscaledTime;
        }

        public void Pause() { Aggiorna(); suona = false; }

        public void Stop()
        {
            suona = preparato = false;
            framePreparazione = -1;
            tempo = 0.0;
        }

        void Aggiorna()
        {
            float ora = Time.unscaledTime;
            if (!preparato && framePreparazione >= 0 && Time.frameCount > framePreparazione)
            {
                preparato = true;
                framePreparazione = -1;
                ultimoIstante = ora;
                prepareCompleted?.Invoke(this);
            }
            if (!suona || !preparato) { ultimoIstante = ora; return; }
            tempo += ora - ultimoIstante;
            ultimoIstante = ora;
            if (tempo < length) return;
            if (isLooping && length > 0) tempo %= length;
            else { tempo = length; suona = false; }
            loopPointReached?.Invoke(this);
        }

        void Update() { Aggiorna(); }
        void OnEnable() { if (playOnAwake && length > 0.0) Play(); }
        void OnDisable() { Stop(); }
    }
}
