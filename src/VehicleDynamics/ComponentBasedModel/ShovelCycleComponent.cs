/*
 * Records a shovel's work as load cycles, one per dumper truck, each holding subcycles for every
 * bucket fill and dump, with elapsed time, distance travelled and peak cargo. It does nothing
 * unless simulation mode is on. Cargo events from child cargo containers open a cycle and subcycle
 * when cargo rises. A drop below 1% of capacity starts a two-second coroutine that closes the
 * subcycle and tallies unloaded cargo. The horn input spawns a dumper, the end-of-truck input
 * closes the cycle and despawns it, and OnUpdate refreshes the open records each frame. Resolve
 * must run before Init and InjectDependencies, which read the simulator modes it stores.
 */
using TellaDor.Services;
using TellaDor.SimulatorModes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.AGX;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Sensor;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
    public class ShovelCycleComponent : CycleComponent , IShovelCycle
    {
        protected IInputService _inputService;
        protected IDeformableTerrainsOperationsService _deformableTerrainsService;
        protected ISceneryCargoManager _sceneryCargoManager;
        protected IGUIService _guiService;
        protected ITrafficService _trafficService;
        protected IVehicleService _vehicleService;
        protected IBreakdownController _breakdownController;
        protected ISimulatorModes _simulatorModes;
        [SerializeField]
        protected List<ShovelLoadCycle> loadCycles;
        protected ShovelLoadCycle currentLoadCycle;
        protected ShovelLoadCycle.LoadSubcycle currentLoadSubcycle;

        public List<ShovelLoadCycle> LoadCycles => loadCycles;
        public float CargoInVehicle { get; private set; }
        
        public const int HornInputAction = 33;
        public const int EndOfTruck = 601;

        protected VehicleCargoContainer[] vehicleContainers;
        protected ISensorController sensorController;
        protected IBucket bucket;

        protected bool _initialized;
        protected bool _loadingDumper;
        protected bool _recordingCycle;
        protected bool _closingCycle;
        protected float _initialCycleTime;
        protected float _initialCycleDistance;
        protected float _maxCargoLoadedCycle;
        /// <summary>
        /// Truck number given to each new cycle; it is never reset, so trucks are numbered across
        /// the whole session.
        /// </summary>
        protected int _cycleTruckNum;

        protected bool _recordingSubcycle;
        protected bool _closingSubcycle;
        protected float _initialSubcycleTime;
        protected float _initialSubcycleDistance;
        protected float _maxCargoLoadedSubcycle;
        /// <summary>
        /// Subcycle number within the current truck; ResetCountersCurrentCycle sets it back to 0.
        /// </summary>
        protected int _subcycleNum;

        protected float _maxCargoRatio;
        protected float _cargoUnloaded;
        protected float _cargoUnloadedSinceLastOperation;
        protected float _wastedCargo;

        [Inject]
        void Resolve(
            IInputService inputService,
            IDeformableTerrainsOperationsService deformableTerrainsService,
            IGUIService guiService,
            ITrafficService trafficService,
            IVehicleService vehicleService,
            ISimulatorModes simulatorModes)
        {
            _inputService = inputService;
            _deformableTerrainsService = deformableTerrainsService;
            _guiService = guiService;
            _trafficService = trafficService;
            _vehicleService = vehicleService;
            _simulatorModes = simulatorModes;
        }

        public override void Init()
        {
            if ( !_simulatorModes.IsSimulationMode() )
                return;
            // Rebuilt here, so any serialized entries are discarded at start.
            loadCycles = new List<ShovelLoadCycle>();
        }

        public override void InjectDependencies(IContainer container)
        {
            if (!_simulatorModes.IsSimulationMode())
                return;
            // Unity's GetComponentsInChildren also returns containers on this object, not only on
            // its children.
            vehicleContainers = GetComponentsInChildren<VehicleCargoContainer>();
            sensorController = container.GetVehicleComponent<ISensorController>();
            bucket = container.GetVehicleComponent<IBucket>();

            foreach (var vc in vehicleContainers)
            {
                vc.OnCargoVariation += OnShovelCargoVariation;
                vc.OnRatioVariation += OnShovelCargoRatioVariation;
            }

            // Services may become ready after this component starts, so the subscription either
            // happens now or waits for OnServiceReady; the ready handlers unsubscribe themselves
            // so they run only once.
            if (_deformableTerrainsService.IsServiceReady)
            {
                SubscribeToUnloadOperations();
            }
            else
            {
                _deformableTerrainsService.OnServiceReady += OnDeformableTerrainsServiceReady;
            }

            _inputService.SubscribeButtonPressed(OnClaxonPressed, HornInputAction);
            _inputService.SubscribeButtonPressed(OnEndOfTruckPressed, EndOfTruck);
            
            if (_vehicleService.IsServiceReady)
            {
                SubscribeOnBrokenDown();
            }
            else
            {
                _vehicleService.OnServiceReady += OnVehicleServiceReady;
            }
                        
            // OnUpdate does nothing until this flag is set, so cycles are never updated before the
            // sensor controller is resolved.
            _initialized = true;
        }
        
        private void OnVehicleServiceReady(IService service)
        {
            // Removing the handler first makes it a one-shot callback.
            _vehicleService.OnServiceReady -= OnVehicleServiceReady;
            SubscribeOnBrokenDown();
        }
        
        private void SubscribeOnBrokenDown()
        {
            _breakdownController = _vehicleService.MainVehicle.BreakdownController;
            _breakdownController.OnBrokendown += OnVehicleBreakdown;
        }

        private void OnVehicleBreakdown(Breakdown.Breakdown obj)
        {
        }

        private void OnDeformableTerrainsServiceReady(IService service)
        {
            _deformableTerrainsService.OnServiceReady -= OnDeformableTerrainsServiceReady;
            SubscribeToUnloadOperations();
        }

        private void SubscribeToUnloadOperations()
        {
            _sceneryCargoManager = _deformableTerrainsService.GetSceneryCargoManager();
            _sceneryCargoManager.OnUnloaded += OnUnloaded;
        }

        private void OnUnloaded(float addedCargo)
        {
            // Accumulates cargo reported by the scenery as unloaded until the pending subcycle
            // close reads it and ResetCountersCurrentSubcycle clears it.
            _cargoUnloadedSinceLastOperation += addedCargo;
        }

        private void OnEndOfTruckPressed(InputEventData obj)
        {
            // Stops a pending close coroutine, which would otherwise reset counters and add wasted
            // cargo after the next subcycle had begun.
            if (_closingSubcycle)
            {
                StopAllCoroutines();
                _recordingSubcycle = false;
                ResetCountersCurrentSubcycle();
                _closingSubcycle = false;
            }

            if (_recordingSubcycle)
            {
                _recordingSubcycle = false;
                ResetCountersCurrentSubcycle();
            }

            _recordingCycle = false;
            // The next cargo rise then opens a new cycle, with a new truck number, because
            // _recordingCycle is false.
            ResetCountersCurrentCycle();

            _trafficService.DespawnDumper();
            // Clearing this lets the horn spawn another dumper.
            _loadingDumper = false;
        }

        private void OnClaxonPressed(InputEventData obj)
        {
            // Checks run in order: a dumper already loading, an empty bucket, then the spawn
            // result; each failure shows a three-second popup and leaves _loadingDumper unchanged.
            if (_loadingDumper)
            {
                _guiService.ShowMessageInPopupForSeconds(
                    "Actualmente se está cargando un dumper, ciérrelo antes de continuar.", 3f);
                return;
            }

            if (CargoInVehicle <= 0f)
            {
                _guiService.ShowMessageInPopupForSeconds("No hay suficiente carga", 3f);
                return;
            }

            var spawnResult = _trafficService.SpawnDumper();
            // SpawnDumper reports failure as -2 or -1, each with its own message; any other value
            // counts as success.
            if (spawnResult == -2)
            {
                _guiService.ShowMessageInPopupForSeconds("Posición incorrecta del brazo/cazo", 3f);
                return;
            }

            if (spawnResult == -1)
            {
                _guiService.ShowMessageInPopupForSeconds("No es posible colocar el dumper en esa posición", 3f);
                return;
            }

            _loadingDumper = true;
        }

        protected virtual void OnShovelCargoVariation(float prevCargo, float newCargo, float maxCargo)
        {
            CargoInVehicle = newCargo;
            if (newCargo > prevCargo)
            {
                // The cycle must be created before the subcycle, because CreateNewSubcycle adds to
                // currentLoadCycle.
                if (!_recordingCycle)
                {
                    CreateNewCycle();

                    _initialCycleTime = Time.unscaledTime;
                    _initialCycleDistance = sensorController.DistanceTraveledInMeters;
                    _recordingCycle = true;
                }

                if (!_recordingSubcycle)
                {
                    CreateNewSubcycle();

                    _initialSubcycleTime = Time.unscaledTime;
                    _initialSubcycleDistance = sensorController.DistanceTraveledInMeters;
                    _recordingSubcycle = true;
                }

                // Tracks the subcycle peak; for example, cargo rising 0 to 300 to 500 leaves 500
                // as CycleLoad.
                if (newCargo > 0 && CargoInVehicle > _maxCargoLoadedSubcycle)
                {
                    _maxCargoLoadedSubcycle = CargoInVehicle;
                }
            }

            // Starts the close when cargo falls under 1% of capacity: with a capacity of 2000, a
            // drop from 500 to 10 gives 0.005 and qualifies, while 500 to 30 gives 0.015 and does
            // not. The _closingSubcycle check stops repeated drops from starting a second
            // coroutine.
            if (newCargo < prevCargo && newCargo / maxCargo < .01f && !_closingSubcycle)
            {
                StartCoroutine(SendOnShovelUnloadedEvent(maxCargo));
            }
        }

        private void OnShovelCargoRatioVariation(float prevRatio, float newRatio)
        {
            if (newRatio > prevRatio)
            {
                // Only rises are stored, so the field holds the latest increased ratio until the
                // subcycle reset sets it to 0.
                _maxCargoRatio = newRatio;
            }
        }

        private IEnumerator SendOnShovelUnloadedEvent(float maxCargo)
        {
            // Set before the wait so further drops during the two seconds are ignored; the wait
            // lets the scenery report unloaded cargo through OnUnloaded.
            _closingSubcycle = true;
            yield return new WaitForSeconds(2f);
            if (_cargoUnloadedSinceLastOperation > 0)
            {
                // Caps the unloaded amount at the subcycle peak: with 500 loaded, 520 reported
                // becomes 500 and adds 0 waste, while 450 reported adds 50.
                _cargoUnloadedSinceLastOperation = _cargoUnloadedSinceLastOperation > _maxCargoLoadedSubcycle
                    ? _maxCargoLoadedSubcycle
                    : _cargoUnloadedSinceLastOperation;
            }

            _wastedCargo += _maxCargoLoadedSubcycle - _cargoUnloadedSinceLastOperation;
            _recordingSubcycle = false;
            ResetCountersCurrentSubcycle();
            _closingSubcycle = false;
        }

        private void CreateNewCycle()
        {
            currentLoadCycle = new ShovelLoadCycle
            {
                TruckNum = _cycleTruckNum++,
                TruckLoad = 0,
                TruckTime = 0,
                TruckDistance = 0,
                shovelCycle = new List<ShovelLoadCycle.LoadSubcycle>()
            };
            loadCycles.Add(currentLoadCycle);
        }

        private void CreateNewSubcycle()
        {
            currentLoadSubcycle = new ShovelLoadCycle.LoadSubcycle()
            {
                CycleNum = _subcycleNum++,
                CycleLoad = 0,
                CycleTime = 0,
                CycleDistance = 0,
                SecurityErrors = 0,
                EfficiencyErrors = 0
            };
            // Requires currentLoadCycle to be set, which OnShovelCargoVariation ensures by
            // creating the cycle first.
            currentLoadCycle.shovelCycle.Add(currentLoadSubcycle);
        }

        private void ResetCountersCurrentSubcycle()
        {
            _initialSubcycleTime = 0;
            _initialSubcycleDistance = 0;
            _recordingSubcycle = false;
            _maxCargoLoadedSubcycle = 0;
            _maxCargoRatio = 0;
            _cargoUnloadedSinceLastOperation = 0;
            _cargoUnloaded = 0;
          
        }

        private void ResetCountersCurrentCycle()
        {
            _initialCycleTime = 0;
            _initialCycleDistance = 0;
            _recordingCycle = false;
            _subcycleNum = 0;
        }

        public override void OnUpdate()
        {
            if (!_initialized)
                return;

            UpdatedCurrentCycle();
        }

        protected virtual void UpdatedCurrentCycle()
        {
            // Times are differences of Time.unscaledTime, so pausing or scaling game time does not
            // change the recorded durations.
            if (_recordingCycle && currentLoadCycle != null)
            {
                currentLoadCycle.TruckTime = Time.unscaledTime - _initialCycleTime;
                currentLoadCycle.TruckDistance = sensorController.DistanceTraveledInMeters - _initialCycleDistance;
                // Subcycles are refreshed only while a cycle is recording, so a subcycle left open
                // after the cycle closes stops updating.
                UpdatedCurrentSubcycle();
            }
        }

        protected virtual void UpdatedCurrentSubcycle()
        {
            if (_recordingSubcycle && currentLoadSubcycle != null)
            {
                currentLoadSubcycle.CycleTime = Time.unscaledTime - _initialSubcycleTime;
                currentLoadSubcycle.CycleDistance = sensorController.DistanceTraveledInMeters - _initialSubcycleDistance;
                currentLoadSubcycle.CycleLoad = _maxCargoLoadedSubcycle;
            }
        }

        public override void Shutdown()
        {
            if (!_simulatorModes.IsSimulationMode())
                return;
            // Mirrors the subscriptions made in InjectDependencies; removing a handler that was
            // never added to a C# event has no effect.
            foreach (var vc in vehicleContainers)
            {
                vc.OnCargoVariation -= OnShovelCargoVariation;
                vc.OnRatioVariation -= OnShovelCargoRatioVariation;
            }

            _inputService?.UnsubscribeButtonPressed(OnClaxonPressed, HornInputAction);
            _inputService?.UnsubscribeButtonPressed(OnEndOfTruckPressed, EndOfTruck);
            _deformableTerrainsService.OnServiceReady -= OnDeformableTerrainsServiceReady;
            _vehicleService.OnServiceReady -= OnVehicleServiceReady;
            
            if (_sceneryCargoManager != null)
            {
                _sceneryCargoManager.OnUnloaded -= OnUnloaded;
            }
            
            // Cancels a pending subcycle close so it cannot run after shutdown.
            StopAllCoroutines();
            if (_breakdownController != null)
            {
                _breakdownController.OnBrokendown -= OnVehicleBreakdown;
            }
        }

        float ToKilogram(float _tons)
        {
            return _tons * 1000f;
        }

        float ToTons(float _kg)
        {
            return _kg / 1000f;
        }

        #region IShovelCycle

        /// <summary>
        /// Reports 0 when the list has not been created.
        /// </summary>
        public int LoadCyclesCounter => loadCycles?.Count ?? 0;
        public float CargoMoved { get; }
        public float AVGTruckTime { get; }
        public float AVGCycleTime { get; }
        public float AVGTruckLoad { get; }
        public float AVGTruckDistance { get;}

        #endregion
    }
}
