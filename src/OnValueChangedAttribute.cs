using UnityEngine;

/// <summary>
/// Names the method of the same object that the inspector calls after the field is edited.
/// </summary>
public class OnValueChangedAttribute : PropertyAttribute
{
    public readonly string nomeMetodo;

    public OnValueChangedAttribute(string nomeMetodo)
    {
        this.nomeMetodo = nomeMetodo;
    }
}
