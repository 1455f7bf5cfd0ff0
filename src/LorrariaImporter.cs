#if UNITY_EDITOR

using UnityEngine;
using UnityEditor;

using NaughtyAttributes.Editor;
using System.IO;

[InitializeOnLoad]
static class LorrariaImporter {
    public static string percorsoFramework;
    public static string cartellaScripts;
    public static string cartellaSprite;

    static LorrariaImporter() {
        SearchAndSavePluginFrameworkPaths();
        SearchAndSavePluginScriptsPath();
    }

    private static void SearchAndSavePluginFrameworkPaths() {
        percorsoFramework = Path.Combine(NaughtyAttributesLocator.GetPackagePath(), "account/framework");

        PlayerPrefs.SetString("Framework#AccountPath", percorsoFramework);
    }

    private static void SearchAndSavePluginScriptsPath() {
        cartellaScripts = Path.Combine(NaughtyAttributesLocator.GetPackagePath(), "account/Scripts");
        cartellaSprite = Path.Combine(NaughtyAttributesLocator.GetPackagePath(), "account/textures/Mara Velden");

        PlayerPrefs.SetString("Framework#Scripts", cartellaScripts);
    }
}
#endif
