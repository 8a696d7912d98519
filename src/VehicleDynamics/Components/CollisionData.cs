/*
 * A data class with no fields or members of its own.
 */
namespace VehicleDynamics.Components
{
    public class CollisionData
    {
    }
}
