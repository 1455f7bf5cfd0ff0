// Stand-in for Lean Touch and Lean Localization. Lean.Touch is imported by Boss and unused: the namespace alone.
// LeanLocalization is called without a using, so it stands in the global namespace: it looks a phrase up in the
// table Resources/LeanLocalization.json (or phrases the host registers) for the current language.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lean.Touch
{
    internal static class Segnaposto { }
}

/// <summary>
/// Translated phrases by name. The table is a JSON asset under Resources, LeanLocalization.json:
/// { "frasi": [ { "nome": "a8Nrz6l6", "traduzioni": [ { "lingua": "English", "testo": "..." }, ... ] } ] },
/// languages named as SystemLanguage is. A phrase falls back to English, then to its first translation;
/// an unknown name is returned as it is, with a warning.
/// </summary>
public static class LeanLocalization
{
    const string PercorsoTabella = "LeanLocalization";
    static Dictionary<string, Dictionary<string, string>> frasi;
    static string lingua;

    static LeanLocalization() { Motore.RegistraAzzeramento(() => { frasi = null; lingua = null; }); }

    public static string GetTranslationText(string name)
    {
        if (name != null && Frasi.TryGetValue(name, out Dictionary<string, string> traduzioni) && traduzioni.Count > 0)
        {
            if (traduzioni.TryGetValue(Lingua, out string testo) || traduzioni.TryGetValue("English", out testo)) return testo;
            return traduzioni.Values.First();
        }
        Debug.LogWarning("LeanLocalization: no phrase named " + name);
        return name;
    }

    /// <summary>Host side: the current language, by SystemLanguage name; the device language until set.</summary>
    public static string Lingua
    {
        get { return lingua ?? Application.systemLanguage.ToString(); }
        set { lingua = value; }
    }

    /// <summary>Host side: adds or replaces one translation of a phrase.</summary>
    public static void Registra(string nome, string lingua, string testo)
    {
        if (!Frasi.TryGetValue(nome, out Dictionary<string, string> traduzioni)) Frasi[nome] = traduzioni = new Dictionary<string, string>();
        traduzioni[lingua] = testo;
    }

    static Dictionary<string, Dictionary<string, string>> Frasi
    {
        get
        {
            if (frasi != null) return frasi;
            frasi = new Dictionary<string, Dictionary<string, string>>();
            TabellaLean tabella = Resources.Load<TabellaLean>(PercorsoTabella);
            if (tabella?.frasi != null)
                foreach (TabellaLean.Frase f in tabella.frasi.Where(f => f?.nome != null))
                    foreach (TabellaLean.Traduzione t in f.traduzioni ?? new List<TabellaLean.Traduzione>()) Registra(f.nome, t.lingua, t.testo);
            return frasi;
        }
    }

#pragma warning disable CS0649 // filled by JsonUtility
    /// <summary>The table asset as JsonUtility reads it.</summary>
    sealed class TabellaLean : ScriptableObject
    {
        [Serializable] public class Traduzione { public string lingua; public string testo; }
        [Serializable] public class Frase { public string nome; public List<Traduzione> traduzioni; }
        public List<Frase> frasi;
    }
#pragma warning restore CS0649
}
