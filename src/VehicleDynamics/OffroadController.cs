/*
 * Counts the wheels whose ground material is not in the configured allowed list, and raises events
 * when that count changes. Injection supplies the allowed materials. SetVehicle builds one debug
 * state per wheel and enables Update, and then CheckOffroad recomputes every frame. OnOffroad
 * receives the new count, and OnOnroad fires when the count returns to zero.
 */
using System;
using TellaDor.Configuration;
using TellaDor.Services.SceneryService;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class OffroadController : MonoBehaviour, IOffroad, IVehicleReliant
    {
        private VehicleDynamics.Components.IVehicle query;

        private PhysicMaterial[] _allowedSceneMaterials;

        private bool _initialized;

        /// <summary>
        /// Used for per wheel debug
        /// </summary>
        public OffroadWheelState[] WheelsStateList;

        /// <summary>
        /// Last reported count. Events fire only when the fresh count differs from it, so going
        /// from 1 to 2 wheels fires OnOffroad(2) again.
        /// </summary>
        private int _numWheelsOffroad; // cache var
        private int _currentNumWheelsOffroad;
        
        public event Action<int> OnOffroad;
        public event Action OnOnroad;

        public bool IsOffroad { get; private set; }

        [Inject]
        private void Resolve(IConfiguration configuration)
        {
            _allowedSceneMaterials = configuration.GetSetting<BasicScenerySetting>().allowedGrounds;
        }
        
        

        public void SetVehicle(Vehicle vehicle)
        {
            query = vehicle;
            var wheelStates = query.Wheels.WheelStates();
            WheelsStateList = new OffroadWheelState[wheelStates.Length];
            // CheckOffroad indexes this list by the same wheel positions, so it relies on the
            // wheel count staying the same after this call.
            for (int i = 0; i < WheelsStateList.Length; i++)
            {
                WheelsStateList[i] = new OffroadWheelState(wheelStates[i].wheelColName);
            }
            _initialized = true;
        }

        private void Update()
        {
            // Before SetVehicle has run, there is no vehicle to query, so nothing is checked.
            if(!_initialized) return;
            CheckOffroad();
        }

        private void OnDetectedChange()
        {
            if (IsOffroad) OnOffroad?.Invoke(_numWheelsOffroad);
            else OnOnroad?.Invoke();
        }

        private void CheckOffroad()
        {
            _currentNumWheelsOffroad = 0;

            var wheelStates = query.Wheels.WheelStates();

            for (int i = 0; i < wheelStates.Length; i++)
            {
                var wheelState = wheelStates[i];

                // With no ground material, Allowed keeps its previous value. A wheel that has
                // never been on an allowed material starts at false and counts as offroad.
                if (wheelState.groundMaterial != null)
                {
                    WheelsStateList[i].Allowed = false;
                
                    // Check inside the allowed list
                    foreach (var material in _allowedSceneMaterials)
                    {
                        // A match needs the exact material referenced in the configuration,
                        // compared with ==.
                        if (material == wheelState.groundMaterial.physicMaterial)
                        {
                            WheelsStateList[i].Allowed = true;
                        
                            break;
                        }
                    }
                }
                if (!WheelsStateList[i].Allowed)
                    _currentNumWheelsOffroad++;

                WheelsStateList[i].PhysicMaterial = wheelState.groundMaterial?.physicMaterial;
            }

            IsOffroad = _currentNumWheelsOffroad > 0;

            // Stores the count before raising the event, so handlers that read IsOffroad see the
            // new state.
            if (_numWheelsOffroad != _currentNumWheelsOffroad)
            {
                _numWheelsOffroad = _currentNumWheelsOffroad;

                OnDetectedChange();
            }
        }

        public class OffroadWheelState
        {
            public string Name;
            public bool Allowed;
            public PhysicMaterial PhysicMaterial;

            public OffroadWheelState(string name)
            {
                Name = name;
            }
        }
    }
}
