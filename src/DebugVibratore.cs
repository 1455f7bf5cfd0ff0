using UnityEngine;

/// <summary>
/// Debug panel of the vibrations, shown by VibrationManager when its debug is on.
/// </summary>
public static class DebugVibratore
{
    public static bool pannelloVisibile;

    public static void MostraPannelloDebug()
    {
        pannelloVisibile = true;
        Debug.Log("Debug vibratore attivo");
    }
}
