using System;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleFactory;
using Zenject;

namespace TellaDor.Services
{
    // Brings a dumper, made by the vehicle factory, beside the machine that loads it.
    public class TrafficService : ITrafficService
    {
        private const float DumperDistance = 6f; // to the right of the loading machine
        private const float DumperClearance = 4f; // around its place, free of other machines

        [Inject] private IFactory<int, Action<IUserVehicle>, IUserVehicle> _vehicleFactory;
        [Inject] private IVehicleService _vehicleService;
        private GameObject _dumper;

        // 0 once the dumper is there; -2 with the machine's bucket out of its unloading position; -1 with no place.
        public int SpawnDumper()
        {
            IUserVehicle machine = _vehicleService.MainVehicle;
            IBucket bucket = machine.GetComponentInVehicle<IBucket>();
            if (bucket == null || !bucket.IsUnloadingPosition)
            {
                return -2;
            }
            Transform machineTransform = machine.GetComponentInVehicle<Transform>();
            Vector3 place = machineTransform.position + machineTransform.right * DumperDistance;
            foreach (Vehicle vehicle in UnityEngine.Object.FindObjectsByType<Vehicle>(FindObjectsSortMode.None))
            {
                if (vehicle.gameObject != _dumper && Vector3.Distance(vehicle.transform.position, place) < DumperClearance)
                {
                    return -1;
                }
            }
            DespawnDumper();
            _dumper = _vehicleFactory.Create(AlgoryxUserVehicleFactory.DumperId, null).GetComponentInVehicle<Transform>().gameObject;
            _dumper.transform.SetPositionAndRotation(place, machineTransform.rotation);
            _dumper.GetComponent<BucketManager>().InitBucket();
            return 0;
        }

        public void DespawnDumper()
        {
            UnityEngine.Object.Destroy(_dumper);
            _dumper = null;
        }
    }
}
