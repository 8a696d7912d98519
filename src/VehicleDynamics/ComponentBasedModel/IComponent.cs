/*
 * Marker interface with no members; it declares nothing to implement.
 */
namespace VehicleDynamics.ComponentBasedModel
{
    public interface IComponent
    {
    }
}
