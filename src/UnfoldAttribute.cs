using UnityEngine;

/// <summary>
/// Draws a class or struct field already expanded while condizione holds. A leading '$' marks condizione
/// as the name of a member of the object, as in EnableIf.
/// </summary>
public class UnfoldAttribute : PropertyAttribute
{
    public readonly string condizione;

    public UnfoldAttribute(string condizione)
    {
        this.condizione = condizione;
    }
}
