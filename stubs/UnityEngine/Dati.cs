// Stand-in for Unity's PlayerPrefs and JsonUtility (UnityEngine CoreModule, JSONSerializeModule).
// PlayerPrefs are kept in PlayerPrefs.json under Application.persistentDataPath: read on first use,
// written by Save and when the player quits. JsonUtility follows Unity's rules (public and
// [SerializeField] fields, [Serializable] nested classes, no properties, no references to engine objects)
// and hands the work on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> valori;

        static PlayerPrefs() { Motore.RegistraAzzeramento(() => valori = null); }

        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Valori
        {
            get
            {
                if (valori != null) return valori;
                valori = new Dictionary<string, object>();
                if (System.IO.File.Exists(File))
                    foreach (var p in JObject.Parse(System.IO.File.ReadAllText(File)).Properties())
                        valori[p.Name] = p.Value.Type == JTokenType.Integer ? (object)p.Value.Value<int>() : p.Value.Type == JTokenType.Float ? p.Value.Value<float>() : p.Value.Value<string>();
                return valori;
            }
        }

        public static void SetInt(string key, int value) { Valori[key] = value; }
        public static void SetFloat(string key, float value) { Valori[key] = value; }
        public static void SetString(string key, string value) { Valori[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return Valori.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Valori.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Valori.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Valori.ContainsKey(key); }
        public static void DeleteKey(string key) { Valori.Remove(key); }
        public static void DeleteAll() { Valori.Clear(); }
        public static void Save() { if (valori != null) System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(valori, Formatting.Indented)); }
    }

    public static class JsonUtility
    {
        sealed class RegoleUnity : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type tipo)
            {
                var campi = new List<MemberInfo>();
                for (Type t = tipo; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(MonoBehaviour); t = t.BaseType)
                    campi.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializzabile(f.FieldType)));
                return campi;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                return c;
            }

            static bool Serializzabile(Type t)
            {
                if (t.IsArray) return t.GetArrayRank() == 1 && Serializzabile(t.GetElementType());
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializzabile(t.GetGenericArguments()[0]);
                if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
                // Both halves reduce to IsSerializable, so a Dictionary or another [Serializable]
                // generic collection passes and is written out, whereas Unity's JsonUtility skips
                // dictionary fields.
                return t.IsSerializable && !t.IsGenericType || t.IsGenericType && t.IsSerializable;
            }
        }

        static readonly JsonSerializerSettings impostazioni = new JsonSerializerSettings
        {
            ContractResolver = new RegoleUnity(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Culture = System.Globalization.CultureInfo.InvariantCulture,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            // A null [Serializable] class field is written as null here, where Unity writes an
            // object with default values. An array or primitive passed directly is written as a
            // JSON array or value, while Unity's JsonUtility handles only objects at the top
            // level.
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, impostazioni);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (string.IsNullOrEmpty(json)) return null;
            object o = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            JsonConvert.PopulateObject(json, o, impostazioni);
            return o;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json)) JsonConvert.PopulateObject(json, objectToOverwrite, impostazioni);
        }
    }
}
