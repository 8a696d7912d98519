using VehicleDynamics.Breakdown;

namespace TellaDor.Vehicles
{
    // The machine that the user drives.
    public interface IUserVehicle
    {
        IBreakdownController BreakdownController { get; }

        Perception.IVehiclePerceptionController PerceptionController { get; }

        T GetComponentInVehicle<T>();
    }
}
