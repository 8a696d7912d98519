using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    /// <summary>
    /// The dumper's brakes: service brake (0..1) and parking brake, taken by its drive train each step.
    /// </summary>
    public class DumperBrakes : BaseVehicleComponent
    {
        public float NormalizedBrake { get; set; }
        public bool ParkingBrake { get; set; }
    }
}
