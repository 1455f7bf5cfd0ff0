using System;
using UnityEngine;

[CreateAssetMenu]
public class StringaTradotta : ScriptableObject
{
    [Header("Debug")]
    public bool debug;
    [EnableIf(comparisonType = ComparisonType.Boolean, target = nameof(debug), booleanComparisonType = BooleanComparisonType.TrueIfFieldEqualsTargetValue)]
    [Tooltip("Lingua seleziona la traduzione")]
    public SystemLanguage lingua;
    [Header("Traduzione"), Reordable]
    public Traduzione[] listaTraduzioni;
    /// <summary>
    /// Returns the phrase for the chosen language, else Italian, else English, else an empty
    /// string; when several entries share a language the first one wins.
    /// </summary>
    public string GetStringaTradotta()
    {
        string s = "";

        if (listaTraduzioni == null)
        {
            Debug.LogWarning("Privevia La lista della traduzione e null, controlla il files di traduzione tradotti");
            return "";
        }

        foreach (Traduzione traduzione in listaTraduzioni)
        {
            if (traduzione.lingua == lingua)
            {
                s = traduzione.frase;
                return s;
            }
        }
        // fallimento : se l'italiano c'e ne fotte delle altre lingue tanto viene riscritto
        for (int i = 0; i <= 1; i++)
        {
            SystemLanguage tmpLingua;
            switch (i)
            {
                //italiano
                default:
                    tmpLingua = SystemLanguage.Italian;
                    break;
                case 1: // english
                    tmpLingua = SystemLanguage.English;
                    break;
            }

            foreach (var traduzione in listaTraduzioni)
            {
                if (traduzione.lingua == tmpLingua)
                {
                    s = traduzione.frase;
                    return s;
                }
            }
        }
        return s;
    }
    /// <summary>
    /// Counts the characters of every phrase but always returns zero; it throws if the list is null
    /// or a phrase is null.
    /// </summary>
    public int GetResize()
    {
        foreach (var tds in listaTraduzioni)
        {
            int count = 0;
            foreach (var item in tds.frase)
            {
                count++;

            }
        }
        return 0;
    }




}
