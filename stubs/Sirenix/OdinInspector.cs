// Stand-in for Odin Inspector's namespace Sirenix.OdinInspector, which the project imports and takes nothing
// from: an empty internal marker, since a namespace without a type does not exist for other assemblies.
namespace Sirenix.OdinInspector
{
    internal static class Marker
    {
    }
}
