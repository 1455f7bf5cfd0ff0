// Stand-in for Unity's Application, Debug and Screen (UnityEngine CoreModule). The player runs as in the
// editor's play mode on Linux. persistentDataPath is a folder that the environment variable
// UNITY_PERSISTENT_DATA_PATH can point elsewhere (the tests use a temporary folder); OpenURL only logs the
// address; Quit quits at the end of the frame; Debug prints to the console.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, tvOS = 31 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish,
        Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        static string percorsoDati;

        static Application() { Motore.RegistraAzzeramento(() => platform = RuntimePlatform.LinuxEditor); }

        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = percorsoDati ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Gioco");
                Directory.CreateDirectory(p);
                return p;
            }
            // Unity's persistentDataPath is read-only; here the setter only changes the fallback
            // folder, which is used when UNITY_PERSISTENT_DATA_PATH is empty.
            set { percorsoDati = value; }
        }

        public static string dataPath { get { return Resources.Cartella == null ? Directory.GetCurrentDirectory() : Path.GetDirectoryName(Resources.Cartella); } }
        /// <summary>LinuxEditor; a test may set another platform to reach a platform's branch (reset between tests).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxEditor;
        /// <summary>
        /// Fixed at true here; in Unity it is true only inside the editor, so branches meant for a
        /// built player never run.
        /// </summary>
        public static bool isEditor { get { return true; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Stays false even when a test sets platform to Android or IPhonePlayer, whereas Unity
        /// reports true on mobile platforms.
        /// </summary>
        public static bool isMobilePlatform { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.gioco";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The device language, from the culture of the process (LANG).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                if (c.TwoLetterISOLanguageName == "zh") return c.Name.Contains("Hant") || c.Name.EndsWith("TW") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                string nome = c.IsNeutralCulture || c.Parent == null ? c.EnglishName : c.Parent.EnglishName;
                return Enum.TryParse(nome.Split(' ')[0], out SystemLanguage l) ? l : c == CultureInfo.InvariantCulture ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        /// <summary>Quits at the end of the frame, as the engine does, so the frame's messages still reach live objects.</summary>
        public static void Quit() { Motore.AllaFineDelFrame(Motore.Esci); }
    }

    public interface ILogger { bool logEnabled { get; set; } }

    public static class Debug
    {
        sealed class Logger : ILogger { public bool logEnabled { get; set; } = true; }

        public static ILogger unityLogger { get; } = new Logger();
        public static bool isDebugBuild { get { return true; } }

        static void Scrivi(string livello, object messaggio)
        {
            if (unityLogger.logEnabled) Console.WriteLine(livello + (messaggio ?? "Null"));
        }

        public static void Log(object message) { Scrivi("", message); }
        public static void Log(object message, Object context) { Scrivi("", message); }
        public static void LogFormat(string format, params object[] args) { Scrivi("", string.Format(format, args)); }
        public static void LogWarning(object message) { Scrivi("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Scrivi("Warning: ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Scrivi("Warning: ", string.Format(format, args)); }
        public static void LogError(object message) { Motore.Errori++; Scrivi("Error: ", message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Motore.Errori++; Scrivi("Exception: ", exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        /// <summary>
        /// These DrawLine and DrawRay overloads draw nothing here; Unity draws the lines in the
        /// Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get; set; } = 4096;
        public static UnityEngine.Rendering.GraphicsDeviceType graphicsDeviceType { get; set; } = UnityEngine.Rendering.GraphicsDeviceType.Vulkan;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, with fixed defaults; in Unity width, height and dpi are read-only and
        /// report the real screen.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 420f;
    }
}
