namespace VehicleDynamics.ComponentBasedModel
{
    // The machine root as the component-based model names it.
    public class Vehicle : VehicleDynamics.Vehicle, IVehicle
    {
    }
}
