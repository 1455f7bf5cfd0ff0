// Stand-in for the ParticleTrails library: MenuPostStory imports the namespace and uses none of its types, so
// the namespace alone is given.
namespace ParticleTrails
{
    internal static class Segnaposto { }
}
