/*
 * A vehicle seen only through its wheels, via the Wheels property.
 */
namespace VehicleDynamics.Components
{
    public interface IVehicle
    {
        IWheels Wheels { get; }
    }
}
