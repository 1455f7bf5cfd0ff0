// Stand-in for MK Toon (MK.Toon.Tag): the game imports the namespace and uses none of its types, so the
// namespace alone is given.
namespace MK.Toon.Tag
{
    internal static class Segnaposto { }
}
