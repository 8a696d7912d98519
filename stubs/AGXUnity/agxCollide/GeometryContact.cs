// Stand-in for AGX Dynamics (agxCollide.GeometryContact): a contact between two geometries (the project
// only passes it along).
namespace agxCollide
{
    public class GeometryContact
    {
    }
}
