// Stand-in for Unity's Input (UnityEngine InputLegacyModule): keys, mouse buttons and touches that the host
// sets through the Italian methods below. Every change is stamped with the frame that will see it (the next
// one to run), so GetKeyDown/Up, GetMouseButtonDown/Up and the Began/Moved/Ended touch phases last exactly
// that one frame and need no clearing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        /// <summary>A held key or button: the frame that sees it go down, and the one that sees it go up (0: still held).</summary>
        sealed class Stato { internal int giu, su; }

        sealed class Dito
        {
            internal int id, inizio, mosso, fine, tocchi;
            internal Vector2 posizione, delta;
        }

        static readonly Dictionary<KeyCode, Stato> tasti = new Dictionary<KeyCode, Stato>();
        static readonly List<Dito> dita = new List<Dito>();
        static readonly Dictionary<int, (float quando, Vector2 dove, int quanti)> ultimiTocchi = new Dictionary<int, (float, Vector2, int)>();

        static Input() { Motore.RegistraAzzeramento(Azzera); }

        static int Prossimo { get { return Time.frameCount + 1; } }

        static void Azzera()
        {
            tasti.Clear(); dita.Clear(); ultimiTocchi.Clear();
            mousePosition = Vector3.zero; acceleration = Vector3.zero;
            touchSupported = true; multiTouchEnabled = true; ditoMouse = -1;
        }

        // ---- the game's side ----------------------------------------------------------------------------

        public static bool GetKey(KeyCode key) { return tasti.TryGetValue(key, out Stato s) && s.su == 0; }
        public static bool GetKeyDown(KeyCode key) { return tasti.TryGetValue(key, out Stato s) && s.giu == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { return tasti.TryGetValue(key, out Stato s) && s.su == Time.frameCount; }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static Vector3 mousePosition { get; private set; }

        /// <summary>Device tilt; the host may set it.</summary>
        public static Vector3 acceleration { get; set; }
        public static bool touchSupported { get; set; } = true;
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>As in Unity, the first finger down also holds and moves the mouse's left button.</summary>
        static int ditoMouse = -1;

        public static int touchCount { get { return Dita().Count; } }
        public static Touch[] touches { get { return Dita().Select(Tocco).ToArray(); } }
        public static Touch GetTouch(int index) { return Tocco(Dita()[index]); }

        /// <summary>The touches this frame sees: those not lifted before it.</summary>
        static List<Dito> Dita()
        {
            dita.RemoveAll(d => d.fine != 0 && d.fine < Time.frameCount);
            return dita;
        }

        static Touch Tocco(Dito d)
        {
            int f = Time.frameCount;
            TouchPhase fase = d.fine == f ? TouchPhase.Ended : d.inizio == f ? TouchPhase.Began : d.mosso == f ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { fingerId = d.id, position = d.posizione, deltaPosition = d.mosso == f ? d.delta : Vector2.zero, phase = fase, tapCount = d.tocchi };
        }

        // ---- the host's handle: what the player does, seen by the next frame -----------------------------

        /// <summary>Host side: the key goes down (a mouse button is KeyCode.Mouse0 + its number).</summary>
        public static void PremiTasto(KeyCode tasto)
        {
            if (GetKey(tasto)) return;
            tasti[tasto] = new Stato { giu = Prossimo };
        }

        /// <summary>Host side: the key comes up.</summary>
        public static void RilasciaTasto(KeyCode tasto)
        {
            if (tasti.TryGetValue(tasto, out Stato s) && s.su == 0) s.su = Prossimo;
        }

        /// <summary>Host side: a mouse button goes down at a screen position (pixels, origin bottom left).</summary>
        public static void PremiMouse(int bottone, Vector2 posizione) { mousePosition = posizione; PremiTasto(KeyCode.Mouse0 + bottone); }

        /// <summary>Host side: the mouse moves to a screen position.</summary>
        public static void MuoviMouse(Vector2 posizione) { mousePosition = posizione; }

        /// <summary>Host side: a mouse button comes up.</summary>
        public static void RilasciaMouse(int bottone) { RilasciaTasto(KeyCode.Mouse0 + bottone); }

        /// <summary>Host side: a finger touches the screen at a position (pixels, origin bottom left).</summary>
        public static void Tocca(int dito, Vector2 posizione)
        {
            Dito vecchio = Dita().FirstOrDefault(d => d.id == dito);
            if (vecchio != null && vecchio.fine == 0) return;
            // Taps of the same finger less than half a second and 50 pixels apart count up (a double tap is 2).
            int tocchi = ultimiTocchi.TryGetValue(dito, out var u) && Time.unscaledTime - u.quando < 0.5f && (posizione - u.dove).magnitude < 50f ? u.quanti + 1 : 1;
            ultimiTocchi[dito] = (Time.unscaledTime, posizione, tocchi);
            dita.Remove(vecchio);
            dita.Add(new Dito { id = dito, inizio = Prossimo, posizione = posizione, tocchi = tocchi });
            if (ditoMouse < 0) { ditoMouse = dito; PremiMouse(0, posizione); }
        }

        /// <summary>Host side: a touching finger moves to a position; the delta adds up until the next frame.</summary>
        public static void MuoviTocco(int dito, Vector2 posizione)
        {
            Dito d = Dita().FirstOrDefault(x => x.id == dito && x.fine == 0);
            if (d == null) return;
            d.delta = (d.mosso == Prossimo ? d.delta : Vector2.zero) + posizione - d.posizione;
            d.posizione = posizione;
            d.mosso = Prossimo;
            if (dito == ditoMouse) MuoviMouse(posizione);
        }

        /// <summary>Host side: the finger is lifted; the next frame sees it Ended, the one after no longer.</summary>
        public static void SollevaTocco(int dito)
        {
            Dito d = Dita().FirstOrDefault(x => x.id == dito && x.fine == 0);
            if (d != null) d.fine = Prossimo;
            if (dito == ditoMouse) { ditoMouse = -1; RilasciaMouse(0); }
        }
    }
}
