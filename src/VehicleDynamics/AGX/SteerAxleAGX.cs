using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    // Marks the AGX steering axle of a machine among its vehicle components.
    public class SteerAxleAGX : BaseVehicleComponent
    {
    }
}
