// Stand-in for Unity's Gizmos (UnityEngine CoreModule): the scene view's debug drawing. Nothing is drawn;
// the colour is kept, as the callers set it before drawing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
