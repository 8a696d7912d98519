namespace VehicleDynamics.ComponentBasedModel
{
    // The root that the machines carry: answers to VehicleDynamics.Vehicle, ComponentBasedModel.Vehicle and this name.
    public class ConfigurableVehicle : Vehicle
    {
    }
}
