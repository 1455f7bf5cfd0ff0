// Stand-in for EasyMobile's GIF feature (Gif, Recorder, AnimatedClip, ClipPlayerUI). A recording Recorder
// takes frames at its frame rate as game time runs and keeps the last `length` seconds; nothing is rendered, so
// the frames are blank. ExportGif encodes one frame per game frame into a real GIF89a file (fixed 3-3-2
// palette; the quality setting is not used) under Application.persistentDataPath, reporting progress and the path.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace EasyMobile
{
    /// <summary>A recorded clip: the frames (blank pixel arrays, one shared per size) with their size and rate.</summary>
    public class AnimatedClip
    {
        internal readonly int larghezza, altezza, fps;
        internal readonly Color32[][] fotogrammi;

        internal AnimatedClip(int larghezza, int altezza, int fps, Color32[][] fotogrammi)
        {
            this.larghezza = larghezza; this.altezza = altezza; this.fps = fps; this.fotogrammi = fotogrammi;
        }
    }

    /// <summary>The recorder that sits on a camera; Gif.StartRecording/StopRecording drive it.</summary>
    public class Recorder : MonoBehaviour
    {
        [SerializeField] int width = 320;
        [SerializeField] bool autoHeight = true;
        [SerializeField] int height = 480;
        [SerializeField] int framePerSecond = 15;
        [SerializeField] float length = 3f;

        internal bool registrando;
        readonly List<Color32[]> fotogrammi = new List<Color32[]>();
        Color32[] vuoto;
        float accumulo;

        internal int Larghezza { get { return Mathf.Max(1, width); } }
        internal int Altezza { get { return autoHeight ? Mathf.Max(1, Mathf.RoundToInt(Larghezza * (float)Screen.height / Screen.width)) : Mathf.Max(1, height); } }
        internal int Fps { get { return Mathf.Clamp(framePerSecond, 1, 100); } }

        internal void Inizia()
        {
            fotogrammi.Clear();
            accumulo = 0f;
            vuoto = new Color32[Larghezza * Altezza];
            for (int i = 0; i < vuoto.Length; i++) vuoto[i] = new Color32(0, 0, 0, 255);
            registrando = true;
        }

        internal AnimatedClip Ferma()
        {
            registrando = false;
            return new AnimatedClip(Larghezza, Altezza, Fps, fotogrammi.ToArray());
        }

        void Update()
        {
            if (!registrando) return;
            accumulo += Time.unscaledDeltaTime;
            int massimo = Mathf.Max(1, Mathf.RoundToInt(length * Fps));
            while (accumulo >= 1f / Fps)
            {
                accumulo -= 1f / Fps;
                fotogrammi.Add(vuoto);
                if (fotogrammi.Count > massimo) fotogrammi.RemoveAt(0);
            }
        }
    }

    /// <summary>Plays a clip on a UI image: the frame shown advances at the clip's rate, looping. Nothing is drawn.</summary>
    public class ClipPlayerUI : MonoBehaviour
    {
        AnimatedClip clip;
        float tempo;

        internal int Fotogramma { get { return clip == null || clip.fotogrammi.Length == 0 ? -1 : (int)(tempo * clip.fps) % clip.fotogrammi.Length; } }

        public void Play(AnimatedClip clip) { this.clip = clip; tempo = 0f; }

        void Update() { if (clip != null) tempo += Time.unscaledDeltaTime; }
    }

    public static class Gif
    {
        public static void StartRecording(Recorder recorder)
        {
            if (recorder == null) { Debug.LogError("Gif.StartRecording: the recorder is null"); return; }
            recorder.Inizia();
        }

        public static AnimatedClip StopRecording(Recorder recorder)
        {
            if (recorder == null) { Debug.LogError("Gif.StopRecording: the recorder is null"); return null; }
            if (!recorder.registrando) { Debug.LogWarning("Gif.StopRecording: the recorder is not recording"); return null; }
            return recorder.Ferma();
        }

        /// <summary>
        /// Writes the clip as a GIF named <paramref name="filename"/> under Application.persistentDataPath, one frame
        /// per game frame; loop: -1 plays once, 0 forever, n repeats n times. The callbacks come from the frame loop.
        /// </summary>
        public static void ExportGif(AnimatedClip clip, string filename, int loop, int quality, System.Threading.ThreadPriority worker,
            Action<AnimatedClip, float> exportProgressCallback, Action<AnimatedClip, string> exportCompletedCallback)
        {
            if (clip == null) { Debug.LogError("Gif.ExportGif: the clip is null"); return; }
            string percorso = Path.Combine(Application.persistentDataPath, filename);
            var gif = new ScrittoreGif(clip.larghezza, clip.altezza, clip.fps, loop);
            int i = 0;
            void Passo()
            {
                if (i < clip.fotogrammi.Length) gif.Fotogramma(clip.fotogrammi[i++]);
                exportProgressCallback?.Invoke(clip, clip.fotogrammi.Length == 0 ? 1f : (float)i / clip.fotogrammi.Length);
                if (i < clip.fotogrammi.Length) { Differiti.TraFrame(2, Passo); return; }
                File.WriteAllBytes(percorso, gif.Chiudi());
                Debug.Log("Gif stand-in: exported " + percorso);
                exportCompletedCallback?.Invoke(clip, percorso);
            }
            Differiti.TraFrame(2, Passo);
        }
    }

    /// <summary>A small GIF89a writer: 256-colour 3-3-2 palette, LZW-compressed frames.</summary>
    internal sealed class ScrittoreGif
    {
        readonly MemoryStream uscita = new MemoryStream();
        readonly int larghezza, altezza, ritardo;
        readonly Dictionary<Color32[], byte[]> giaCodificati = new Dictionary<Color32[], byte[]>();

        internal ScrittoreGif(int larghezza, int altezza, int fps, int ripetizioni)
        {
            this.larghezza = larghezza; this.altezza = altezza;
            ritardo = Mathf.Max(2, Mathf.RoundToInt(100f / fps));
            Byte("GIF89a");
            Parola(larghezza); Parola(altezza);
            uscita.WriteByte(0xF7); uscita.WriteByte(0); uscita.WriteByte(0);
            for (int i = 0; i < 256; i++)
            {
                uscita.WriteByte((byte)((i >> 5) * 255 / 7));
                uscita.WriteByte((byte)(((i >> 2) & 7) * 255 / 7));
                uscita.WriteByte((byte)((i & 3) * 255 / 3));
            }
            if (ripetizioni >= 0)
            {
                uscita.WriteByte(0x21); uscita.WriteByte(0xFF); uscita.WriteByte(11); Byte("NETSCAPE2.0");
                uscita.WriteByte(3); uscita.WriteByte(1); Parola(ripetizioni); uscita.WriteByte(0);
            }
        }

        internal void Fotogramma(Color32[] pixel)
        {
            uscita.WriteByte(0x21); uscita.WriteByte(0xF9); uscita.WriteByte(4); uscita.WriteByte(0); Parola(ritardo); uscita.WriteByte(0); uscita.WriteByte(0);
            uscita.WriteByte(0x2C); Parola(0); Parola(0); Parola(larghezza); Parola(altezza); uscita.WriteByte(0);
            if (!giaCodificati.TryGetValue(pixel, out byte[] dati)) giaCodificati[pixel] = dati = Codifica(pixel);
            uscita.Write(dati, 0, dati.Length);
        }

        internal byte[] Chiudi() { uscita.WriteByte(0x3B); return uscita.ToArray(); }

        /// <summary>The image data: minimum code size 8, then the LZW codes (9 to 12 bits) in sub-blocks of at most 255 bytes.</summary>
        byte[] Codifica(Color32[] pixel)
        {
            var codici = new List<byte>();
            int accumulo = 0, bit = 0, larghezzaCodice = 9, ultimo = 257;
            void Codice(int c) { accumulo |= c << bit; bit += larghezzaCodice; while (bit >= 8) { codici.Add((byte)accumulo); accumulo >>= 8; bit -= 8; } }
            var tabella = new Dictionary<int, int>();
            Codice(256);
            int prefisso = -1;
            // Unity's pixel rows go from the bottom up; a GIF's from the top down.
            for (int y = altezza - 1; y >= 0; y--)
                for (int x = 0; x < larghezza; x++)
                {
                    Color32 c = pixel[y * larghezza + x];
                    int k = (c.r >> 5) << 5 | (c.g >> 5) << 2 | (c.b >> 6);
                    if (prefisso < 0) { prefisso = k; continue; }
                    if (tabella.TryGetValue(prefisso << 8 | k, out int codice)) { prefisso = codice; continue; }
                    Codice(prefisso);
                    tabella[prefisso << 8 | k] = ++ultimo;
                    if (ultimo >= 1 << larghezzaCodice) larghezzaCodice++;
                    if (ultimo == 4095) { Codice(256); tabella.Clear(); larghezzaCodice = 9; ultimo = 257; }
                    prefisso = k;
                }
            Codice(prefisso);
            // The reader adds an entry for that last code too, and may widen its codes before the end code.
            if (ultimo + 1 >= 1 << larghezzaCodice && larghezzaCodice < 12) larghezzaCodice++;
            Codice(257);
            if (bit > 0) codici.Add((byte)accumulo);
            var blocchi = new MemoryStream();
            blocchi.WriteByte(8);
            for (int i = 0; i < codici.Count; i += 255)
            {
                int n = Math.Min(255, codici.Count - i);
                blocchi.WriteByte((byte)n);
                for (int k = 0; k < n; k++) blocchi.WriteByte(codici[i + k]);
            }
            blocchi.WriteByte(0);
            return blocchi.ToArray();
        }

        void Parola(int v) { uscita.WriteByte((byte)(v & 0xFF)); uscita.WriteByte((byte)((v >> 8) & 0xFF)); }

        void Byte(string testo) { foreach (char c in testo) uscita.WriteByte((byte)c); }
    }
}
