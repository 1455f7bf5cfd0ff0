using UnityEngine;

/// <summary>
/// Draws a button in place of the (usually bool) field; clicking it calls a method of the same object.
/// The strings are kept in the order given: most callers pass the method then the caption, a few the
/// caption first. The optional third string is a tooltip or the name of a bool that enables the button.
/// </summary>
public class ButtonInspectorAttribute : PropertyAttribute
{
    public string nomeMetodo;
    public string etichetta;
    public string extra;
    /// <summary>Play state the button needs, when given.</summary>
    public EnableIfAttribute.TipoControlloEnableIf? quando;
    public ButtonSpacing spaziatura;

    public ButtonInspectorAttribute()
    {
    }

    public ButtonInspectorAttribute(string nomeMetodo, string etichetta = null, string extra = null)
    {
        this.nomeMetodo = nomeMetodo;
        this.etichetta = etichetta;
        this.extra = extra;
    }

    public ButtonInspectorAttribute(string nomeMetodo, string etichetta, EnableIfAttribute.TipoControlloEnableIf quando)
    {
        this.nomeMetodo = nomeMetodo;
        this.etichetta = etichetta;
        this.quando = quando;
    }

    public ButtonInspectorAttribute(ButtonSpacing spaziatura)
    {
        this.spaziatura = spaziatura;
    }
}
