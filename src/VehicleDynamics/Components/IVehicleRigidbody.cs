/*
 * Empty interface for a vehicle rigidbody; declares no members at all.
 */
namespace VehicleDynamics.Components
{
    public interface IVehicleRigidbody
    {
    }
}
