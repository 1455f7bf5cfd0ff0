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
    /// Returns the phrase for the device language (the debug language when debug is on, else the
    /// SimulaLinguaggio override when one exists), else Italian, else English, else an empty
    /// string; when several entries share a language the first one wins.
    /// </summary>
    public string GetStringaTradotta()
    {
        string s = "";
        SystemLanguage lingua = LinguaScelta();

        if (listaTraduzioni == null)
        {
            Debug.LogWarning("Privevia La lista della traduzione e null, controlla il files di traduzione tradotti");
            return "";
        }

        foreach (Traduzione traduzione in listaTraduzioni)
        {
            if (traduzione.lingua == lingua)
            {
                return traduzione.testo;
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
                    return traduzione.testo;
                }
            }
        }
        return s;
    }
    /// <summary>
    /// Returns the resize of the phrase for the chosen language, zero when none matches; it throws
    /// if the list is null.
    /// </summary>
    public int GetResize()
    {
        SystemLanguage lingua = LinguaScelta();
        foreach (var tds in listaTraduzioni)
        {
            if (tds.lingua == lingua)
                return tds.resize;
        }
        return 0;
    }

    private SystemLanguage LinguaScelta()
    {
        if (debug) return this.lingua;
        return SimulaLinguaggio.IsCreato ? SimulaLinguaggio.Instance.lingua : Application.systemLanguage;
    }




}
