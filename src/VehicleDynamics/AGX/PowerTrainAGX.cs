using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    // Marks the AGX power train of a machine among its vehicle components.
    public class PowerTrainAGX : BaseVehicleComponent
    {
    }
}
