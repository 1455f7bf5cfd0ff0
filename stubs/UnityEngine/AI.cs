// Stand-in for Unity's AI module (UnityEngine.AI): TimerCooldown imports the namespace and uses none of its
// types, so the namespace alone is given.
namespace UnityEngine.AI
{
    internal static class Segnaposto { }
}
