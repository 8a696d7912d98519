// Stand-in for Vehicle Physics Pro's namespace VehiclePhysics.Crosstales, which the project imports and takes
// nothing from: an empty internal marker, since a namespace without a type does not exist for other assemblies.
namespace VehiclePhysics.Crosstales
{
    internal static class Marker
    {
    }
}
