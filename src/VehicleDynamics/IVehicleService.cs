using System;
using TellaDor.Services;
using TellaDor.Vehicles;
using VehicleDatabase;

namespace VehicleDynamics
{
    // Spawns the user's machine and tells who waits for it when it is ready.
    public interface IVehicleService : IService
    {
        IUserVehicle MainVehicle { get; }

        UserVehicleHelper RemoteStaticInfo { get; }

        event Action OnStartSpawn;

        event Action OnCompletedSpawn;

        void SubscribeVehicleReady(Action callback);

        void SpawnMainVehicle(int vehicleId);
    }
}
