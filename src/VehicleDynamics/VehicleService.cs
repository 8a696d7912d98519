/*
 * Asks the injected factory for a vehicle by id and receives it through OnVehicleSpawned. That
 * method stores the vehicle, builds the static HUD info from its UserVehicle and runs and clears
 * the callbacks queued before, then raises the completed and ready events. A callback subscribed
 * once a vehicle exists runs at once instead of being queued.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Vehicles;
using VehicleDatabase;
using Zenject;

namespace VehicleDynamics
{
    /// <summary>
    /// Spawns the user's main vehicle through the vehicle factory and tells its subscribers when it is ready.
    /// </summary>
    public class VehicleService : IVehicleService
    {
        [Inject(Optional = true)] // bound by the product installer
        private IFactory<int, Action<IUserVehicle>, IUserVehicle> _factory;

        private readonly List<Action> _vehicleReadySubscribers = new List<Action>();

        public IUserVehicle MainVehicle { get; private set; }
        public UserVehicleHelper RemoteStaticInfo { get; private set; }
        public bool IsServiceReady { get; private set; }

        public event Action<IService> OnServiceReady;
        public event Action OnStartSpawn;
        public event Action OnCompletedSpawn;

        public void SpawnMainVehicle(int vehicleId)
        {
            OnStartSpawn?.Invoke();
            _factory.Create(vehicleId, OnVehicleSpawned);
        }

        public void SubscribeVehicleReady(Action callback)
        {
            if (MainVehicle != null)
            {
                callback();
                return;
            }
            _vehicleReadySubscribers.Add(callback);
        }

        private void OnVehicleSpawned(IUserVehicle vehicle)
        {
            // Set before the callbacks run, so a callback that subscribes again from inside is
            // called at once rather than queued.
            MainVehicle = vehicle;
            RemoteStaticInfo = new UserVehicleHelper(vehicle.GetComponentInVehicle<UserVehicle>().hudData);
            foreach (Action callback in _vehicleReadySubscribers.ToArray())
            {
                callback();
            }
            _vehicleReadySubscribers.Clear();
            OnCompletedSpawn?.Invoke();
            // Set only after the subscribers and OnCompletedSpawn have run, so those still see
            // IsServiceReady as false.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }
    }
}
