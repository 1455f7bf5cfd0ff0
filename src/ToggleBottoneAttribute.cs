using UnityEngine;

/// <summary>
/// Draws a bool field as a button that switches it on and off.
/// </summary>
public class ToggleBottoneAttribute : PropertyAttribute
{
}
