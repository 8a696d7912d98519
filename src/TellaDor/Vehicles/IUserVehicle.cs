using VehicleDynamics.Breakdown;

namespace TellaDor.Vehicles
{
    // The machine that the user drives.
    public interface IUserVehicle
    {
        IBreakdownController BreakdownController { get; }

        T GetComponentInVehicle<T>();
    }
}
