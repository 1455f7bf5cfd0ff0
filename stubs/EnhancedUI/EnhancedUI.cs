// Stand-in for Enhanced Scroller (EnhancedUI.EnhancedScroller): the game imports the namespace and uses none of
// its types, so the namespace alone is given.
namespace EnhancedUI.EnhancedScroller
{
    internal static class Segnaposto { }
}
