namespace VehicleDynamics.ComponentBasedModel
{
    // The vehicle's kickstand: not mounted until something mounts it.
    public class KickstandComponent : BaseVehicleComponent, IKickstand
    {
        public bool IsMounted { get; set; }
    }
}
