using UnityEngine;

/// <summary>
/// Lets the field be edited in the inspector only while a condition holds; otherwise it is greyed out.
/// The condition is one of: the member named nomeVariabile (a leading '$' marks a member to evaluate)
/// equal to valore or to one of valori, or true when nomeMetodo is called; the play state (tipoRuntime);
/// or the comparisonType settings.
/// </summary>
public class EnableIfAttribute : PropertyAttribute
{
    /// <summary>Play state a button or field needs.</summary>
    public enum TipoControlloEnableIf
    {
        Playing,
        Not_Playing
    }

    /// <summary>Whether the named bool must be true or false.</summary>
    public enum ConditionType
    {
        IsTrue,
        IsFalse
    }

    public string nomeVariabile;
    public bool valore = true;
    public object[] valori;
    public string nomeMetodo;
    public TipoRuntime tipoRuntime;

    public ComparisonType comparisonType;
    public string target;
    public BooleanComparisonType booleanComparisonType;
    public object compareToValue;

    public EnableIfAttribute()
    {
    }

    public EnableIfAttribute(string nomeVariabile)
    {
        this.nomeVariabile = nomeVariabile;
    }

    public EnableIfAttribute(string nomeVariabile, bool comparison)
    {
        this.nomeVariabile = nomeVariabile;
        valore = comparison;
    }

    /// <summary>Enabled when the member equals one of valori (typically enum values).</summary>
    public EnableIfAttribute(string nomeVariabile, params object[] valori)
    {
        this.nomeVariabile = nomeVariabile;
        this.valori = valori;
    }

    public EnableIfAttribute(ConditionType condizione, string nomeVariabile)
    {
        this.nomeVariabile = nomeVariabile;
        valore = condizione == ConditionType.IsTrue;
    }

    public EnableIfAttribute(TipoRuntime tipoRuntime)
    {
        this.tipoRuntime = tipoRuntime;
    }
}
