/*
 * Adds nothing to Components.IVehicle, so it exposes only Wheels.
 */
namespace VehicleDynamics.ComponentBasedModel
{
    public interface IVehicle : Components.IVehicle
    {
    }
}
