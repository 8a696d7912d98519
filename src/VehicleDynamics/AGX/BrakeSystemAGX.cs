using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    // Marks the AGX brake system of a machine among its vehicle components.
    public class BrakeSystemAGX : BaseVehicleComponent
    {
    }
}
