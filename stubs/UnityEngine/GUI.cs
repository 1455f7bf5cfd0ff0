// Stand-in for Unity's immediate-mode GUI (UnityEngine IMGUIModule): the on-screen debug labels drawn from
// OnGUI. Nothing is drawn, and the player loop sends no OnGUI.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void Label(string text) { }
    }
}
