// Stand-in for Unity's player loop (UnityEngine CoreModule): Time, coroutines and their yield
// instructions, Invoke, Destroy, and the lifecycle messages (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy, OnApplicationQuit) found by reflection as Unity finds them.
// Motore is the host's handle on the loop: the start program and the tests step frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixed;
        static float delta;
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } internal set { delta = value; } }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// smoothDeltaTime is plain deltaTime in this stub, unlike Unity, which smooths the frame
        /// time over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// realtimeSinceStartup here is the simulated unscaled clock, which advances by DurataFrame
        /// only when Passo runs. In Unity it is wall-clock time, which keeps running while frames
        /// are slow or paused.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - Motore.inizioScena; } }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float secondi;
        public WaitForSeconds(float seconds) { secondi = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float fine = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                // This stub waits on Time.unscaledTime, so the wait ends only after enough Passo
                // frames have run, however much real time goes by. Unity counts the wait on
                // realtimeSinceStartup, which is wall-clock time.
                if (fine < 0f) fine = Time.unscaledTime + waitTime;
                if (Time.unscaledTime < fine) return true;
                fine = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicato;
        public WaitUntil(Func<bool> predicate) { predicato = predicate; }
        public override bool keepWaiting { get { return !predicato(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicato;
        public WaitWhile(Func<bool> predicate) { predicato = predicate; }
        public override bool keepWaiting { get { return predicato(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool finito;
        internal float avanzamento;
        public bool isDone { get { return finito; } }
        public float progress { get { return finito ? 1f : avanzamento; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Completa() { finito = true; avanzamento = 1f; completed?.Invoke(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour proprietario;
        internal IEnumerator radice;
        internal string nome;
        internal readonly Stack<IEnumerator> pila = new Stack<IEnumerator>();
        internal object attesa;
        internal float fineAttesa;
        internal bool finita;
        internal int frame;
    }

    public static class Motore
    {
        internal static readonly List<GameObject> oggetti = new List<GameObject>();
        internal static readonly List<ScriptableObject> asset = new List<ScriptableObject>();
        internal static readonly List<Coroutine> coroutine = new List<Coroutine>();
        internal static readonly List<Invocazione> invocazioni = new List<Invocazione>();
        static readonly List<(Object oggetto, float quando)> daDistruggere = new List<(Object, float)>();
        static readonly HashSet<Component> svegli = new HashSet<Component>();
        static readonly HashSet<Component> avviati = new HashSet<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> metodi = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Action> azzeramenti = new List<Action>();
        static readonly List<Action> fineFrame = new List<Action>();
        static float accumuloFisso;
        internal static float inizioScena;

        /// <summary>Length of one frame of game time before the time scale (60 frames a second).</summary>
        public static float DurataFrame = 1f / 60f;

        /// <summary>How many errors and exceptions the log has shown since the last Azzera.</summary>
        public static int Errori { get; internal set; }

        /// <summary>Whether OnApplicationQuit has been sent.</summary>
        public static bool Uscito { get; private set; }

        /// <summary>Lets a module of the stand-in clear its own state when the host calls Azzera.</summary>
        public static void RegistraAzzeramento(Action azione) { if (!azzeramenti.Contains(azione)) azzeramenti.Add(azione); }

        /// <summary>Runs an action once at the end of the current frame.</summary>
        public static void AllaFineDelFrame(Action azione) { fineFrame.Add(azione); }

        /// <summary>Host side: a new GameObject kept as a prefab asset, outside every scene: it does not wake or update.</summary>
        public static GameObject NuovoPrefab(string nome)
        {
            var go = new GameObject(nome) { asset = true };
            oggetti.Remove(go);
            return go;
        }

        /// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
        public static void Esegui(float secondi)
        {
            float fine = Time.unscaledTime + secondi;
            while (Time.unscaledTime < fine - 1e-5f && !Uscito) Passo();
        }

        /// <summary>Runs frames until the condition holds, or fails after the given seconds.</summary>
        public static bool EseguiFinche(Func<bool> condizione, float secondiMassimi = 30f)
        {
            float fine = Time.unscaledTime + secondiMassimi;
            while (!condizione())
            {
                if (Time.unscaledTime >= fine || Uscito) return false;
                Passo();
            }
            return true;
        }

        /// <summary>Raised when a frame starts, before any message: the input stand-in clears its one-frame states here.</summary>
        public static event Action InizioFrame;

        /// <summary>One frame: time, fixed steps, Start, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Passo()
        {
            Time.frameCount++;
            InizioFrame?.Invoke();
            // Every frame lasts exactly DurataFrame of unscaled time here, unlike Unity, where
            // unscaledDeltaTime is the measured length of the frame.
            Time.unscaledDeltaTime = DurataFrame;
            Time.unscaledTime += DurataFrame;
            Time.deltaTime = Mathf.Min(DurataFrame, Time.maximumDeltaTime) * Time.timeScale;
            Time.time += Time.deltaTime;

            accumuloFisso += Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && accumuloFisso >= Time.fixedDeltaTime)
            {
                accumuloFisso -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixed = true;
                foreach (Behaviour b in Attivi()) ChiamaMessaggio(b, "FixedUpdate");
                AvanzaCoroutine(c => c.attesa is WaitForFixedUpdate);
                Time.inFixed = false;
            }

            foreach (Behaviour b in Attivi())
                if (!avviati.Contains(b) && b.isActiveAndEnabled) Avvia(b);
            foreach (Behaviour b in Attivi()) ChiamaMessaggio(b, "Update");
            foreach (Invocazione i in invocazioni.ToList())
            {
                if (i.quando > Time.time || !invocazioni.Contains(i)) continue;
                if (i.ripetizione >= 0) i.quando += Mathf.Max(i.ripetizione, 0.0001f); else invocazioni.Remove(i);
                if (!i.proprietario) { invocazioni.Remove(i); continue; }
                MethodInfo m = Metodo(i.proprietario.GetType(), i.metodo);
                if (m != null) Chiama(i.proprietario, m, null);
            }
            AvanzaCoroutine(c => c.attesa == null || (c.attesa is WaitForSeconds && Time.time >= c.fineAttesa)
                || (c.attesa is Coroutine co && co.finita) || (c.attesa is AsyncOperation op && op.isDone)
                || !(c.attesa is WaitForSeconds || c.attesa is Coroutine || c.attesa is AsyncOperation || c.attesa is WaitForEndOfFrame || c.attesa is WaitForFixedUpdate));
            foreach (Behaviour b in Attivi()) ChiamaMessaggio(b, "LateUpdate");
            AvanzaCoroutine(c => c.attesa is WaitForEndOfFrame);

            foreach (Action a in fineFrame.ToList()) { fineFrame.Remove(a); a(); }
            foreach (var d in daDistruggere.ToList())
                if (d.quando <= Time.time) { daDistruggere.Remove(d); DistruggiSubito(d.oggetto); }
        }

        /// <summary>Sends OnApplicationQuit, then disables and destroys every object, as a closing player does.</summary>
        public static void Esci()
        {
            if (Uscito) return;
            Uscito = true;
            foreach (GameObject go in oggetti.ToList())
                foreach (Component c in go.componenti.ToList())
                    if (c is MonoBehaviour && svegli.Contains(c)) ChiamaMessaggio(c, "OnApplicationQuit");
            PlayerPrefs.Save();
            foreach (GameObject go in oggetti.Where(g => g.transform.genitore == null).ToList()) DistruggiSubito(go);
        }

        /// <summary>Forgets every object, coroutine and module state, and sets time back to zero (between tests).</summary>
        public static void Azzera()
        {
            foreach (GameObject go in oggetti.ToList()) { go.distrutto = true; foreach (Component c in go.componenti) c.distrutto = true; }
            oggetti.Clear(); asset.Clear(); coroutine.Clear(); invocazioni.Clear(); daDistruggere.Clear();
            svegli.Clear(); avviati.Clear(); fineFrame.Clear();
            Time.frameCount = 0; Time.time = Time.unscaledTime = Time.fixedTime = 0; Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f; DurataFrame = 1f / 60f;
            Time.deltaTime = Time.unscaledDeltaTime = 0; accumuloFisso = 0; inizioScena = 0;
            Errori = 0; Uscito = false;
            foreach (Action a in azzeramenti.ToList()) a();
        }

        static List<Behaviour> Attivi()
        {
            var lista = new List<Behaviour>();
            foreach (GameObject go in oggetti.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.componenti.ToList())
                    if (c is Behaviour b && !b.distrutto && b.enabled && svegli.Contains(b)) lista.Add(b);
            }
            return lista;
        }

        static void Avvia(Behaviour b)
        {
            avviati.Add(b);
            MethodInfo m = Metodo(b.GetType(), "Start");
            if (m == null) return;
            object r = Chiama(b, m, null);
            if (r is IEnumerator e && b is MonoBehaviour mb) AvviaCoroutine(mb, e, null);
        }

        internal static void Sveglia(Component c)
        {
            if (svegli.Contains(c) || c.distrutto) return;
            svegli.Add(c);
            if (!(c is Behaviour b)) return;
            ChiamaMessaggio(c, "Awake");
            if (!c.distrutto && b.enabled && c.gameObject.activeInHierarchy) ChiamaMessaggio(c, "OnEnable");
        }

        internal static void CambioAttivazione(GameObject go, bool primaAttivo)
        {
            bool ora = go.activeInHierarchy;
            if (ora == primaAttivo) return;
            var tutti = go.GetComponentsInChildren(typeof(Component), true);
            foreach (Component c in tutti)
            {
                if (c.distrutto || c.gameObject.activeInHierarchy != ora) continue;
                if (ora)
                {
                    if (!svegli.Contains(c)) Sveglia(c);
                    else if (c is Behaviour b && b.enabled) ChiamaMessaggio(c, "OnEnable");
                }
                else if (svegli.Contains(c))
                {
                    if (c is Behaviour b && b.enabled) ChiamaMessaggio(c, "OnDisable");
                    if (c is MonoBehaviour mb) FermaCoroutine(mb, x => true);
                }
            }
        }

        internal static void CambioAbilitazione(Behaviour b)
        {
            if (b.gameObject == null || !b.gameObject.activeInHierarchy || !svegli.Contains(b)) return;
            ChiamaMessaggio(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        internal static IEnumerable<Object> Trova(Type tipo, bool inattivi)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(tipo)) return asset.Where(a => tipo.IsInstanceOfType(a) && !a.distrutto).Cast<Object>().ToList();
            var scena = oggetti.Where(g => !g.transform.root.gameObject.asset && (inattivi || g.activeInHierarchy)).ToList();
            if (tipo == typeof(GameObject)) return scena.Cast<Object>().ToList();
            return scena.SelectMany(g => g.GetComponents(tipo)).Cast<Object>().ToList();
        }

        // ---- messages -------------------------------------------------------------------------------

        internal static MethodInfo Metodo(Type tipo, string nome)
        {
            if (metodi.TryGetValue((tipo, nome), out MethodInfo m)) return m;
            for (Type t = tipo; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == nome && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            metodi[(tipo, nome)] = m;
            return m;
        }

        internal static void ChiamaMessaggio(Object o, string messaggio)
        {
            MethodInfo m = Metodo(o.GetType(), messaggio);
            if (m == null || m.GetParameters().Length != 0) return;
            object r = Chiama(o, m, null);
            if (r is IEnumerator e && o is MonoBehaviour mb && messaggio != "Update") AvviaCoroutine(mb, e, null);
        }

        internal static object Chiama(object o, MethodInfo m, object[] argomenti)
        {
            try { return m.Invoke(o, argomenti); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, o as Object); return null; }
        }

        // ---- coroutines ------------------------------------------------------------------------------

        internal static Coroutine AvviaCoroutine(MonoBehaviour proprietario, IEnumerator routine, string nome)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: the routine is null"); return null; }
            if (!proprietario || !proprietario.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + proprietario?.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { proprietario = proprietario, radice = routine, nome = nome };
            c.pila.Push(routine);
            coroutine.Add(c);
            Avanza(c);
            return c;
        }

        internal static void FermaCoroutine(MonoBehaviour proprietario, Func<Coroutine, bool> quale)
        {
            foreach (Coroutine c in coroutine.Where(c => c.proprietario == (object)proprietario && quale(c)).ToList())
            {
                c.finita = true;
                coroutine.Remove(c);
            }
        }

        static void AvanzaCoroutine(Func<Coroutine, bool> pronta)
        {
            foreach (Coroutine c in coroutine.ToList())
            {
                if (c.finita) continue;
                if (!c.proprietario) { c.finita = true; coroutine.Remove(c); continue; }
                if ((c.frame < Time.frameCount || c.attesa is WaitForEndOfFrame) && pronta(c)) Avanza(c);
            }
        }

        static void Avanza(Coroutine c)
        {
            while (!c.finita)
            {
                IEnumerator cima = c.pila.Peek();
                bool continua;
                try { continua = cima.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, c.proprietario); continua = false; c.pila.Clear(); }
                if (c.finita) return;
                if (!continua)
                {
                    if (c.pila.Count > 0) c.pila.Pop();
                    if (c.pila.Count == 0) { c.finita = true; coroutine.Remove(c); return; }
                    continue;
                }
                object y = cima.Current;
                if (y is IEnumerator annidata) { c.pila.Push(annidata); continue; }
                c.attesa = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds w) c.fineAttesa = Time.time + w.secondi;
                return;
            }
        }

        // ---- Invoke ----------------------------------------------------------------------------------

        internal sealed class Invocazione
        {
            internal MonoBehaviour proprietario;
            internal string metodo;
            internal float quando, ripetizione;
        }

        internal static void Invoca(MonoBehaviour proprietario, string metodo, float tra, float ripetizione)
        {
            invocazioni.Add(new Invocazione { proprietario = proprietario, metodo = metodo, quando = Time.time + tra, ripetizione = ripetizione });
        }

        // ---- Destroy ---------------------------------------------------------------------------------

        internal static void Distruggi(Object o, float tra)
        {
            if (o is null) return;
            daDistruggere.Add((o, Time.time + Mathf.Max(0f, tra)));
        }

        internal static void DistruggiSubito(Object o)
        {
            if (o is null || o.distrutto) return;
            switch (o)
            {
                case GameObject go:
                    bool attivo = go.activeInHierarchy;
                    var tutti = go.GetComponentsInChildren(typeof(Component), true);
                    var oggettiFigli = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
                    if (attivo)
                        foreach (Component c in tutti)
                            if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy && svegli.Contains(c)) ChiamaMessaggio(c, "OnDisable");
                    foreach (Component c in tutti)
                        if (svegli.Contains(c) && c is Behaviour) ChiamaMessaggio(c, "OnDestroy");
                    go.transform.genitore?.figli.Remove(go.transform);
                    foreach (Component c in tutti) Togli(c);
                    foreach (GameObject g in oggettiFigli) { g.distrutto = true; oggetti.Remove(g); }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component comp:
                    if (comp is Behaviour be && be.enabled && comp.gameObject.activeInHierarchy && svegli.Contains(comp)) ChiamaMessaggio(comp, "OnDisable");
                    if (svegli.Contains(comp) && comp is Behaviour) ChiamaMessaggio(comp, "OnDestroy");
                    comp.gameObject.componenti.Remove(comp);
                    Togli(comp);
                    break;
                case ScriptableObject so:
                    ChiamaMessaggio(so, "OnDisable");
                    ChiamaMessaggio(so, "OnDestroy");
                    asset.Remove(so);
                    so.distrutto = true;
                    break;
                default:
                    o.distrutto = true;
                    break;
            }
        }

        static void Togli(Component c)
        {
            c.distrutto = true;
            svegli.Remove(c);
            avviati.Remove(c);
            if (c is MonoBehaviour mb)
            {
                FermaCoroutine(mb, x => true);
                invocazioni.RemoveAll(i => i.proprietario == (object)mb);
            }
        }
    }
}
