using UnityEngine;

/// <summary>
/// Draws a bool field with its checkbox on the left of the name.
/// </summary>
public class ToggleSinistraAttribute : PropertyAttribute
{
}
