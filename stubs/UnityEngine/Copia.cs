// Stand-in for Unity's Object.Instantiate (UnityEngine CoreModule): copies a GameObject with its children and
// components, or a ScriptableObject. Serialized fields (public, or [SerializeField]) are copied as Unity's
// serializer would: [Serializable] classes, arrays and lists deeply, references to objects inside the copied
// hierarchy pointed at their copies, other references kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Copia
    {
        internal static Object Istanzia(Object originale, Transform genitore, bool spazioMondo, Vector3? posizione, Quaternion? rotazione)
        {
            if (originale is null || originale.distrutto) throw new ArgumentException("The Object you want to instantiate is null.");
            if (originale is ScriptableObject so)
            {
                var copia = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopiaCampi(so, copia, new Dictionary<Object, Object>());
                copia.name = so.name + "(Clone)";
                Motore.asset.Add(copia);
                Motore.ChiamaMessaggio(copia, "Awake");
                Motore.ChiamaMessaggio(copia, "OnEnable");
                return copia;
            }
            GameObject go = originale as GameObject ?? (originale as Component)?.gameObject;
            if (go == null)
            {
                var asset = (Object)Activator.CreateInstance(originale.GetType(), true);
                CopiaCampi(originale, asset, new Dictionary<Object, Object>());
                asset.name = originale.name + "(Clone)";
                return asset;
            }
            var mappa = new Dictionary<Object, Object>();
            GameObject nuovo = CreaStruttura(go, mappa);
            nuovo.name = go.name + "(Clone)";
            foreach (var coppia in mappa.ToList())
                if (coppia.Key is Component c && !(c is Transform)) CopiaCampi(c, coppia.Value, mappa);
            Transform t = nuovo.transform;
            if (posizione.HasValue) { t.SetParent(genitore, true); t.position = posizione.Value; t.rotation = rotazione.Value; }
            else if (genitore != null)
            {
                t.SetParent(genitore, false);
                if (spazioMondo) { t.position = go.transform.position; t.rotation = go.transform.rotation; }
            }
            Motore.CambioAttivazione(nuovo, false);
            return originale is Component comp ? mappa[comp] : nuovo;
        }

        static GameObject CreaStruttura(GameObject go, Dictionary<Object, Object> mappa)
        {
            var nuovo = new GameObject(go.name) { tag = go.tag, layer = go.layer };
            nuovo.attivoSe = go.attivoSe;
            mappa[go] = nuovo;
            if (go.transform.GetType() != typeof(Transform)) nuovo.AddComponent(go.transform.GetType());
            Transform t = nuovo.transform;
            mappa[go.transform] = t;
            CopiaCampi(go.transform, t, mappa);
            t.localPosition = go.transform.localPosition;
            t.localRotation = go.transform.localRotation;
            t.localScale = go.transform.localScale;
            foreach (Component c in go.componenti)
            {
                if (c is Transform || c.distrutto) continue;
                var copia = (Component)Activator.CreateInstance(c.GetType(), true);
                copia.Collega(nuovo);
                nuovo.componenti.Add(copia);
                mappa[c] = copia;
                if (c is Behaviour b) ((Behaviour)copia).AbilitaSenzaMessaggi(b.enabled);
            }
            foreach (Transform figlio in go.transform.figli)
            {
                GameObject f = CreaStruttura(figlio.gameObject, mappa);
                f.transform.genitore = t;
                t.figli.Add(f.transform);
            }
            return nuovo;
        }

        static readonly Type[] tipiMotore = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject), typeof(GameObject) };

        static IEnumerable<FieldInfo> Campi(Type tipo)
        {
            for (Type t = tipo; t != null && !tipiMotore.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serializzato(f, t)) yield return f;
        }

        static bool Serializzato(FieldInfo f, Type dichiarante)
        {
            if (f.IsNotSerialized || f.IsInitOnly && !dichiarante.Assembly.Equals(typeof(Object).Assembly)) return false;
            if (dichiarante.Assembly.Equals(typeof(Object).Assembly)) return true;
            return f.IsPublic || f.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField" || a.GetType().Name == "SerializeReference");
        }

        /// <summary>
        /// As Unity's serializer does for a new component or asset: a serialized field left null gets an empty
        /// string, array or list, or a new instance of its [Serializable] class (nested up to Unity's depth).
        /// </summary>
        internal static void RiempiSerializzati(object o, int profondita = 0)
        {
            if (profondita > 7) return;
            foreach (FieldInfo f in Campi(o.GetType()))
            {
                if (f.DeclaringType.Assembly.Equals(typeof(Object).Assembly) || f.GetValue(o) != null) continue;
                object nuovo = Vuoto(f.FieldType);
                if (nuovo == null) continue;
                if (!(nuovo is string) && !(nuovo is Array) && !(nuovo is IList)) RiempiSerializzati(nuovo, profondita + 1);
                f.SetValue(o, nuovo);
            }
        }

        static object Vuoto(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsValueType || !t.IsSerializable || typeof(Delegate).IsAssignableFrom(t)) return null;
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null ? null : Activator.CreateInstance(t, true);
        }

        internal static void CopiaCampi(object da, object a, Dictionary<Object, Object> mappa)
        {
            foreach (FieldInfo f in Campi(da.GetType())) f.SetValue(a, Valore(f.GetValue(da), mappa, 0));
        }

        static object Valore(object v, Dictionary<Object, Object> mappa, int profondita)
        {
            // A null field stays null in the copy; Unity's serializer cannot store null for a
            // [Serializable] class field, so its clone gets a new instance there.
            if (v == null || profondita > 10) return v;
            if (v is Object o) return mappa.TryGetValue(o, out Object copia) ? copia : o;
            Type t = v.GetType();
            // Delegates are handed over by reference; Unity does not serialize delegate fields, so
            // its clone keeps its own initial value.
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (v is Array arr)
            {
                var nuovo = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) nuovo.SetValue(Valore(arr.GetValue(i), mappa, profondita + 1), i);
                return nuovo;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var lista = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) lista.Add(Valore(x, mappa, profondita + 1));
                return lista;
            }
            // Structs, classes without [Serializable] and classes without a parameterless
            // constructor come back as the same value, so the clone shares such an instance; Unity
            // leaves a non-[Serializable] field at its initial value.
            if (t.IsValueType || !t.IsSerializable || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return v;
            object copiaOggetto = Activator.CreateInstance(t, true);
            // Copies every field not marked [NonSerialized], private ones too, into an instance of
            // the runtime type; Unity takes only public and [SerializeField] fields and, outside
            // [SerializeReference], builds the declared type.
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized) f.SetValue(copiaOggetto, Valore(f.GetValue(v), mappa, profondita + 1));
            return copiaOggetto;
        }
    }
}
