// Stand-in for the Extensions.Easings library: IAPManager imports the namespace and uses none of its types, so
// the namespace alone is given.
namespace Extensions.Easings
{
    internal static class Segnaposto { }
}
