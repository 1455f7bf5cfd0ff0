// Stand-in for NaughtyAttributes: the game's in-house attributes (global namespace) already give every attribute
// its files use, so the runtime namespace is empty; the editor part gives the locator LorrariaImporter asks for
// the package folder (a folder under Application.dataPath; nothing needs to be there).
using System.IO;
using UnityEngine;

namespace NaughtyAttributes
{
    internal static class Segnaposto { }
}

namespace NaughtyAttributes.Editor
{
    public static class NaughtyAttributesLocator
    {
        /// <summary>The folder of the NaughtyAttributes package inside the project.</summary>
        public static string GetPackagePath() { return Path.Combine(Application.dataPath, "NaughtyAttributes"); }
    }
}
