/*
 * Collects the scene's deformable terrains and height fields once at Start, marks the service
 * ready and notifies listeners, then waits for the vehicle service to report the user vehicle so
 * it can hand the first terrain to that vehicle's shovel and bucket managers. Every frame it also
 * totals the current load of all BucketManagers in the scene and raises OnUnloaded with the amount
 * the total grew by. Both lists stay null until Start runs, so callers should wait for
 * IsServiceReady or OnServiceReady before reading them.
 */
using System;
using System.Collections.Generic;
using AGXUnity.Collide;
using AGXUnity.Model;
using UnityEngine;
using TellaDor.Vehicles;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services
{
    // The scene's terrains, known once the scene has started; the cargo unloaded into the scene's buckets.
    public class DeformableTerrainsOperationsService : MonoBehaviour, IDeformableTerrainsOperationsService, ISceneryCargoManager
    {
        [Inject] private IVehicleService _vehicleService;
        private List<DeformableTerrain> _deformableTerrains;
        private List<HeightField> _heightFields;
        /// <summary>
        /// The bucket load total from the previous frame; it starts at 0, so load already in
        /// buckets on the first frame is reported as unloaded.
        /// </summary>
        private float _sceneryCargo;

        public bool IsServiceReady { get; private set; }
        public event Action<IService> OnServiceReady;
        /// <summary>
        /// Raised only with increases; a falling total is stored silently.
        /// </summary>
        public event Action<float> OnUnloaded;

        public List<DeformableTerrain> GetDeformableTerrains() => _deformableTerrains;
        public List<HeightField> GetHeightFields() => _heightFields;
        public ISceneryCargoManager GetSceneryCargoManager() => this;

        private void Start()
        {
            _deformableTerrains = new List<DeformableTerrain>(FindObjectsByType<DeformableTerrain>(FindObjectsSortMode.None));
            _heightFields = new List<HeightField>(FindObjectsByType<HeightField>(FindObjectsSortMode.None));
            // Readiness is announced only after both lists are filled, so listeners see complete
            // lists.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
            // Subscribing last guarantees OnVehicleReady can index the terrain list.
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        // The user vehicle's shovel and bucket work the first terrain.
        private void OnVehicleReady()
        {
            // With no terrain in the scene, neither the shovel nor the bucket is wired.
            if (_deformableTerrains.Count == 0)
            {
                return;
            }
            DeformableTerrain terrain = _deformableTerrains[0];
            IUserVehicle vehicle = _vehicleService.MainVehicle;
            ShovelManager shovelManager = vehicle.GetComponentInVehicle<ShovelManager>();
            // Unity's bool check is false for a missing or destroyed component.
            if (shovelManager)
            {
                // Assumes a ShovelDescriptor exists wherever a ShovelManager does.
                terrain.Add(vehicle.GetComponentInVehicle<ShovelDescriptor>().shovel);
                shovelManager.detector.SetDeformableTerrain(terrain);
                shovelManager.InitializedByService(terrain, false);
            }
            BucketManager bucketManager = vehicle.GetComponentInVehicle<BucketManager>();
            if (bucketManager)
            {
                bucketManager.InitializedByService(terrain);
            }
        }

        private void Update()
        {
            float sceneryCargo = 0f;
            // Counts every BucketManager in the scene, not only the user vehicle's; e.g. a
            // previous total of 2 and a new one of 5 raises OnUnloaded(3), while a drop to 4
            // raises nothing and stores 4.
            foreach (BucketManager bucketManager in FindObjectsByType<BucketManager>(FindObjectsSortMode.None))
            {
                sceneryCargo += bucketManager.GetCurrentLoad();
            }
            if (sceneryCargo > _sceneryCargo)
            {
                OnUnloaded?.Invoke(sceneryCargo - _sceneryCargo);
            }
            _sceneryCargo = sceneryCargo;
        }
    }
}
