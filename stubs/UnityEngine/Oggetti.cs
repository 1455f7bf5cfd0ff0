// Stand-in for Unity's object model (UnityEngine CoreModule): Object, GameObject, Component, Behaviour,
// MonoBehaviour and ScriptableObject. Objects live in the engine loop of Motore.cs, which runs their
// messages (Awake, OnEnable, Start, Update, ...) as Unity does; Instantiate copies a GameObject with its
// children and components and points the references inside the copy at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum FindObjectsInactive { Exclude, Include }

    public enum FindObjectsSortMode { None, InstanceID }

    public class Object
    {
        static int ultimoId;
        readonly int id = ++ultimoId;
        string nome = "";
        internal bool distrutto;

        public string name
        {
            get { return this is Component c && c.gameObjectInterno != null ? c.gameObjectInterno.name : nome; }
            set { if (this is Component c && c.gameObjectInterno != null) c.gameObjectInterno.name = value; else nome = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return id; }

        public override int GetHashCode() { return id; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && distrutto; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNullo = a is null || a.distrutto, bNullo = b is null || b.distrutto;
            if (aNullo || bNullo) return aNullo && bNullo;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.distrutto; }

        public static void Destroy(Object obj) { Motore.Distruggi(obj, 0f); }
        public static void Destroy(Object obj, float t) { Motore.Distruggi(obj, t); }
        public static void DestroyImmediate(Object obj) { Motore.DistruggiSubito(obj); }
        /// <summary>
        /// The allowDestroyingAssets flag is ignored in this stub; Unity refuses to destroy an
        /// asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Motore.DistruggiSubito(obj); }

        /// <summary>
        /// For a child object this stub marks the root, so the whole hierarchy is kept. Unity only
        /// accepts root GameObjects (or components on them) and just logs a warning for a child,
        /// leaving it unmarked.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.nonDistruggere = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Copia.Istanzia(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Copia.Istanzia(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object { return (T)Copia.Istanzia(original, parent, instantiateInWorldSpace, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Copia.Istanzia(original, null, false, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Copia.Istanzia(original, parent, false, position, rotation); }
        public static Object Instantiate(Object original) { return Copia.Istanzia(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Copia.Istanzia(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Copia.Istanzia(original, null, false, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Copia.Istanzia(original, parent, false, position, rotation); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T), false); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)FindObjectOfType(typeof(T), includeInactive); }
        public static Object FindObjectOfType(Type type) { return FindObjectOfType(type, false); }
        public static Object FindObjectOfType(Type type, bool includeInactive) { return Motore.Trova(type, includeInactive).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Motore.Trova(typeof(T), false).Cast<T>().ToArray(); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object { return Motore.Trova(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return Motore.Trova(type, false).ToArray(); }
        public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object
        {
            var trovati = Motore.Trova(typeof(T), findObjectsInactive == FindObjectsInactive.Include).Cast<T>();
            return (sortMode == FindObjectsSortMode.InstanceID ? trovati.OrderBy(o => o.GetInstanceID()) : trovati).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> componenti = new List<Component>();
        internal bool attivoSe = true;
        internal bool nonDistruggere;
        internal bool asset;
        internal string nomeScena;
        Transform trasformazione;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            nomeScena = SceneManagement.SceneManager.nomeScenaAttiva;
            trasformazione = new Transform();
            trasformazione.Collega(this);
            componenti.Add(trasformazione);
            Motore.oggetti.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return trasformazione; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return attivoSe; } }
        public bool activeInHierarchy { get { return AttivoInCatena && !trasformazione.root.gameObject.asset; } }
        internal bool AttivoInCatena { get { return !distrutto && attivoSe && (trasformazione.genitore == null || trasformazione.genitore.gameObject.AttivoInCatena); } }
        /// <summary>
        /// Any string is accepted as a tag here, and tag lookups only compare text. Unity throws
        /// when a tag that is not defined in its tag list is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here; Unity only accepts layers 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public SceneManagement.Scene scene { get { return new SceneManagement.Scene(nonDistruggere ? "DontDestroyOnLoad" : nomeScena); } }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type tipo)
        {
            if (tipo.IsAbstract) { Debug.LogError("AddComponent: cannot add the abstract type " + tipo.Name); return null; }
            for (Type t = tipo; t != null; t = t.BaseType)
                foreach (CustomAttributeData d in t.GetCustomAttributesData().Where(d => d.AttributeType.Name == "RequireComponent"))
                    foreach (CustomAttributeTypedArgument a in d.ConstructorArguments)
                        if (a.Value is Type richiesto && GetComponent(richiesto) == null) AddComponent(richiesto);
            if (typeof(Transform).IsAssignableFrom(tipo))
            {
                if (tipo.IsInstanceOfType(trasformazione)) return trasformazione;
                Transform nuova = (Transform)Activator.CreateInstance(tipo, true);
                trasformazione.SostituisciCon(nuova);
                componenti[0] = nuova;
                trasformazione = nuova;
                return nuova;
            }
            Component c = (Component)Activator.CreateInstance(tipo, true);
            Copia.RiempiSerializzati(c);
            c.Collega(this);
            componenti.Add(c);
            if (activeInHierarchy) Motore.Sveglia(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type tipo) { return componenti.FirstOrDefault(c => tipo.IsInstanceOfType(c) && !c.distrutto); }
        public Component GetComponent(string tipo) { return componenti.FirstOrDefault(c => c.GetType().Name == tipo && !c.distrutto); }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return componenti.Where(c => c is T && !c.distrutto).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type tipo) { return componenti.Where(c => tipo.IsInstanceOfType(c) && !c.distrutto).ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type tipo) { return GetComponentsInChildren(tipo, false).FirstOrDefault(); }
        public Component GetComponentInChildren(Type tipo, bool includeInactive) { return GetComponentsInChildren(tipo, includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type tipo, bool includeInactive = false)
        {
            var risultato = new List<Component>();
            RaccogliFigli(tipo, includeInactive, risultato);
            return risultato.ToArray();
        }
        void RaccogliFigli(Type tipo, bool inattivi, List<Component> risultato)
        {
            if (!inattivi && !AttivoInCatena) return;
            risultato.AddRange(GetComponents(tipo));
            foreach (Transform figlio in trasformazione.figli.ToList()) figlio.gameObject.RaccogliFigli(tipo, inattivi, risultato);
        }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }
        public T GetComponentInParent<T>(bool includeInactive) { return GetComponentsInParent<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInParent(Type tipo) { return GetComponentsInParent(tipo, false).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInParent(Type tipo, bool includeInactive = false)
        {
            var risultato = new List<Component>();
            for (Transform t = trasformazione; t != null; t = t.genitore)
                if (includeInactive || t.gameObject.AttivoInCatena) risultato.AddRange(t.gameObject.GetComponents(tipo));
            return risultato.ToArray();
        }

        public void SetActive(bool value)
        {
            if (attivoSe == value || distrutto) return;
            bool prima = activeInHierarchy;
            attivoSe = value;
            Motore.CambioAttivazione(this, prima);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Invia(methodName, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool ricevuto = false;
            for (Transform t = trasformazione; t != null; t = t.genitore) ricevuto |= t.gameObject.Invia(methodName, value);
            if (!ricevuto && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        bool Invia(string methodName, object value)
        {
            bool ricevuto = false;
            foreach (Component c in componenti.ToList())
            {
                MethodInfo m = Motore.Metodo(c.GetType(), methodName);
                if (m == null || c.distrutto) continue;
                ricevuto = true;
                Motore.Chiama(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            return ricevuto;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Motore.oggetti.ToList())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains("/")) { if (Percorso(go.transform).EndsWith(name.TrimStart('/')) && (!name.StartsWith("/") || Percorso(go.transform) == name.TrimStart('/'))) return go; }
                else if (go.name == name) return go;
            }
            return null;
        }
        static string Percorso(Transform t) { return t.genitore == null ? t.name : Percorso(t.genitore) + "/" + t.name; }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// An unknown tag gives an empty array in this stub, unlike Unity, which throws for a tag
        /// that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Motore.oggetti.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject gameObjectInterno;

        internal void Collega(GameObject go) { gameObjectInterno = go; }

        public GameObject gameObject { get { return gameObjectInterno; } }
        public Transform transform { get { return gameObjectInterno?.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return gameObject.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { gameObject.GetComponentsInChildren(includeInactive, result); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public T GetComponentInParent<T>(bool includeInactive) { return gameObject.GetComponentInParent<T>(includeInactive); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return gameObject.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        bool abilitato = true;

        public bool enabled
        {
            get { return abilitato; }
            set
            {
                if (abilitato == value) return;
                abilitato = value;
                Motore.CambioAbilitazione(this);
            }
        }

        internal void AbilitaSenzaMessaggi(bool valore) { abilitato = valore; }

        public bool isActiveAndEnabled { get { return abilitato && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine) { return Motore.AvviaCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Motore.Metodo(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Motore.AvviaCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) { Motore.FermaCoroutine(this, c => c == routine); }
        public void StopCoroutine(IEnumerator routine) { Motore.FermaCoroutine(this, c => c.radice == routine); }
        public void StopCoroutine(string methodName) { Motore.FermaCoroutine(this, c => c.nome == methodName); }
        public void StopAllCoroutines() { Motore.FermaCoroutine(this, c => true); }

        public void Invoke(string methodName, float time) { Motore.Invoca(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Motore.Invoca(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Motore.invocazioni.RemoveAll(i => i.proprietario == this); }
        public void CancelInvoke(string methodName) { Motore.invocazioni.RemoveAll(i => i.proprietario == this && i.metodo == methodName); }
        public bool IsInvoking() { return Motore.invocazioni.Any(i => i.proprietario == this); }
        public bool IsInvoking(string methodName) { return Motore.invocazioni.Any(i => i.proprietario == this && i.metodo == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Copia.RiempiSerializzati(so);
            so.name = "";
            Motore.asset.Add(so);
            Motore.ChiamaMessaggio(so, "Awake");
            Motore.ChiamaMessaggio(so, "OnEnable");
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(x => x != null);
            return t == null ? null : CreateInstance(t);
        }
    }
}
