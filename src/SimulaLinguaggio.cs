/*
 * Holds a language that StringaTradotta uses instead of the device language whenever this
 * singleton exists.
 */
using UnityEngine;

public class SimulaLinguaggio : Singleton<SimulaLinguaggio>
{
    //-----------------------

    //------------------------------------------------------------
    public SystemLanguage lingua;

    private void Reset()
    {
        lingua = SystemLanguage.Italian;

        // Italian stays the default when no GameDefinitions instance exists.
        if (GameDefinitions.Instance != null)
            lingua = GameDefinitions.Instance.linguaPredefinita;
    }
}
