using UnityEngine;

/// <summary>
/// Draws the field in the inspector without its name.
/// </summary>
public class NoLabelAttribute : PropertyAttribute
{
}
