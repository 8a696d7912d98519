/*
 * Shared base of vehicle components; adds nothing to AlgoryxBaseVehicleComponent.
 */
namespace VehicleDynamics.ComponentBasedModel
{
    public class BaseVehicleComponent : AlgoryxBaseVehicleComponent
    {
    }
}
