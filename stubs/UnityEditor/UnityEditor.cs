// Stand-in for the Unity editor's asset database (UnityEditor, UnityEditor.SceneManagement), for the game's
// #if UNITY_EDITOR code. AssetDatabase works over the same asset files as Resources (Resources.Cartella): the
// asset path "Assets/.../Resources/X/Y.asset" is the JSON file X/Y.json and its GUID is "X/Y"; other paths are
// what the host registered under them (AssetDatabase.Registra), else the Resources asset of the same file name.
// UnityEventTools (UnityEditor.Events) writes the inspector calls of a prefab that the host builds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public static class AssetDatabase
    {
        const string radiceRisorse = "Assets/Resources/";
        static readonly Dictionary<string, Object> registrati = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> caricati = new Dictionary<string, Object>();

        static AssetDatabase() { Motore.RegistraAzzeramento(() => { registrati.Clear(); caricati.Clear(); }); }

        /// <summary>Host side: an asset (a prefab, say) found at an asset path outside Resources.</summary>
        public static void Registra(string percorso, Object asset) { registrati[percorso] = asset; }

        /// <summary>
        /// GUIDs of the assets that match the filter: "t:Type" keeps the assets of that type (a JSON file whose
        /// m_Script names it or a subtype, or, without m_Script, whose every field is one of the type's serialized
        /// fields), other words must appear in the file name.
        /// </summary>
        public static string[] FindAssets(string filter)
        {
            string[] parole = (filter ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Type tipo = null;
            foreach (string p in parole.Where(p => p.StartsWith("t:")))
            {
                tipo = TrovaTipo(p.Substring(2));
                if (tipo == null) return new string[0];
            }
            string[] nomi = parole.Where(p => !p.Contains(':')).ToArray();
            bool NomeOk(string percorso) { return nomi.All(n => Path.GetFileNameWithoutExtension(percorso).IndexOf(n, StringComparison.OrdinalIgnoreCase) >= 0); }

            var guid = new List<string>();
            string cartella = Resources.Cartella;
            if (cartella != null && Directory.Exists(cartella))
                foreach (string f in Directory.GetFiles(cartella, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string relativo = Path.GetRelativePath(cartella, f).Replace('\\', '/');
                    relativo = relativo.Substring(0, relativo.Length - 5);
                    if (NomeOk(relativo) && (tipo == null || DiTipo(f, tipo))) guid.Add(relativo);
                }
            foreach (var r in registrati)
                if (NomeOk(r.Key) && (tipo == null || tipo.IsInstanceOfType(r.Value))) guid.Add(r.Key);
            return guid.ToArray();
        }

        public static string GUIDToAssetPath(string guid)
        {
            if (string.IsNullOrEmpty(guid)) return "";
            return registrati.ContainsKey(guid) || guid.StartsWith("Assets/") ? guid : radiceRisorse + guid + ".asset";
        }

        public static T LoadAssetAtPath<T>(string assetPath) where T : Object { return (T)LoadAssetAtPath(assetPath, typeof(T)); }

        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            if (string.IsNullOrEmpty(assetPath)) return null;
            if (registrati.TryGetValue(assetPath, out Object r))
                return type.IsInstanceOfType(r) ? r : r is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            string relativo = Relativo(assetPath);
            if (relativo == null) return Resources.Load(Path.GetFileNameWithoutExtension(assetPath), type);
            if (caricati.TryGetValue(relativo, out Object c) && c) return type.IsInstanceOfType(c) ? c : null;
            string file = Resources.Cartella == null ? null : Path.Combine(Resources.Cartella, relativo + ".json");
            if (file == null || !File.Exists(file)) return Resources.Load(relativo, type);
            Object o = Leggi(file, type);
            if (o != null) caricati[relativo] = o;
            return o;
        }

        /// <summary>Forgets the assets read so far, so that the next load reads the files again (after a save).</summary>
        public static void Refresh() { caricati.Clear(); }

        /// <summary>"Assets/.../Resources/X/Y.ext" gives "X/Y"; any other path gives null.</summary>
        static string Relativo(string percorso)
        {
            percorso = percorso.Replace('\\', '/');
            int i = percorso.LastIndexOf("/Resources/", StringComparison.Ordinal);
            if (i < 0) return null;
            string r = percorso.Substring(i + "/Resources/".Length);
            string ext = Path.GetExtension(r);
            return ext.Length > 0 ? r.Substring(0, r.Length - ext.Length) : r;
        }

        static Type TrovaTipo(string nome)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => t.Name == nome && typeof(Object).IsAssignableFrom(t));
        }

        static Type TipoScritto(JObject json)
        {
            string script = json.Value<string>("m_Script");
            return script == null ? null : AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).FirstOrDefault(x => x != null);
        }

        static bool DiTipo(string file, Type tipo)
        {
            JObject json;
            try { json = JObject.Parse(File.ReadAllText(file)); } catch (Exception) { return false; }
            if (json.ContainsKey("m_Script")) { Type t = TipoScritto(json); return t != null && tipo.IsAssignableFrom(t); }
            if (!typeof(ScriptableObject).IsAssignableFrom(tipo) || tipo.IsAbstract || !json.Properties().Any()) return false;
            var campi = new HashSet<string>();
            for (Type t = tipo; t != null && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) campi.Add(f.Name);
            return json.Properties().All(p => campi.Contains(p.Name));
        }

        static Object Leggi(string file, Type tipo)
        {
            string testo = File.ReadAllText(file);
            Type scritto = TipoScritto(JObject.Parse(testo));
            if (scritto != null) { if (!tipo.IsAssignableFrom(scritto)) return null; tipo = scritto; }
            if (!typeof(ScriptableObject).IsAssignableFrom(tipo) || tipo.IsAbstract) return null;
            ScriptableObject so = ScriptableObject.CreateInstance(tipo);
            JsonUtility.FromJsonOverwrite(testo, so);
            Resources.CollegaRiferimenti(JObject.Parse(testo), so);
            so.name = Path.GetFileNameWithoutExtension(file);
            return so;
        }
    }
}

namespace UnityEditor.Events
{
    /// <summary>The editor's tool that writes an inspector call into an event, as a scene or prefab file keeps it.</summary>
    public static class UnityEventTools
    {
        /// <summary>The call's target must be an object of the scene or prefab, and its method public, as in Unity.</summary>
        public static void AddPersistentListener(UnityEngine.Events.UnityEvent unityEvent, UnityEngine.Events.UnityAction call)
        {
            unityEvent.AggiungiPersistente(Target(call), call.Method.Name);
        }

        /// <summary>A call that takes the event's argument.</summary>
        public static void AddPersistentListener<T0>(UnityEngine.Events.UnityEvent<T0> unityEvent, UnityEngine.Events.UnityAction<T0> call)
        {
            unityEvent.AggiungiPersistente(Target(call), call.Method.Name);
        }

        /// <summary>A call that takes the float written with it.</summary>
        public static void AddFloatPersistentListener(UnityEngine.Events.UnityEventBase unityEvent, UnityEngine.Events.UnityAction<float> call, float argument)
        {
            unityEvent.AggiungiPersistente(Target(call), call.Method.Name, argument);
        }

        static Object Target(Delegate call)
        {
            if (!(call.Target is Object target) || !call.Method.IsPublic) throw new ArgumentException("Could not register callback " + call.Method.Name + ": its target is not a UnityEngine.Object or the method is not public.");
            return target;
        }
    }
}

namespace UnityEditor.SceneManagement
{
    /// <summary>The editor's scene manager; the game only imports its namespace.</summary>
    public static class EditorSceneManager { }
}
