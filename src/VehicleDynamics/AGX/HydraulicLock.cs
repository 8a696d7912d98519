using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public interface IHydraulicLock
    {
        bool IsLocked { get; }
    }

    /// <summary>
    /// The machine's hydraulic lock: while locked the implement commands are ignored.
    /// </summary>
    public class HydraulicLock : BaseVehicleComponent, IHydraulicLock
    {
        public bool IsLocked { get; set; }
    }
}
