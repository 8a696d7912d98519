/*
 * Emulates selectable tire pressure modes, Road, Trail, Sand and Critic. SetInput sets the ratio
 * on the VPTirePressureEmulator found under the vehicle and updates the physics material by mode
 * name. While the system is enabled, each fixed step compares absolute vehicle speed with the
 * current mode's limit and sets the speed warning level to 0, 1 or 2. Breakdown events set a burst
 * level of 0, 1 or 2 for puncture and left-tire blowout. Inject subscribes to vehicle readiness,
 * InjectDependencies finds the emulator, and Init selects Trail, which SetEnableSystem later
 * applies.
 */
using EdyCommonTools;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics.Breakdown;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
    public class TirePressureEmulatorComponent : BaseVehicleComponent, ITirePressureEmulatorComponent
    {
        [Inject]
        private IPhysicEnvironmentService _physicEnvironmentService;

        #region Inflation States
        private bool _inflationLoad;
        private bool _inflationStandBy;
        private float _inflationSpeed;
        private float _inflationBurst;
        private bool _enableSystem;
        private bool _inflationRoad;
        private bool _inflationTrail;
        private bool _inflationSand;
        private bool _inflationCritic;
        public enum TirePressureType { Default, Road, Trail, Sand, Critic };
        const float DefaultPressureRatio = 1f;

        const float _roadPressureRatio = 1f;
        const float _trailPressureRatio = .7f;
        const float _sandPressureRatio = .4f;
        const float _criticPressureRatio = 0f;

        const float roadMaxSpeed = 30.5556f;
        const float trailMaxSpeed = 18.0556f;
        const float sandMaxSpeed = 8.33333f;
        const float criticMaxSpeed = 2.77778f;
        float currentSpeed;

        public bool EnableSystem { get => _enableSystem; }
        public float InflationBurst { get => _inflationBurst; }
        public float InflationSpeed { get => _inflationSpeed; }
        public bool InflationLoad { get => _inflationLoad; }
        public bool InflationStandBy { get => _inflationStandBy; }
        public bool InflationRoad { get => _inflationRoad; }
        public bool InflationTrail { get => _inflationTrail; }
        public bool InflationSand { get => _inflationSand; }
        public bool InflationCritic { get => _inflationCritic; }
        #endregion

        private VehicleBase _vehicleBase;
        private IVehicleService _vehicleService;
        private IBreakdownController _breakdownController;
        private VPTirePressureEmulator _vPTirePressureEmulator;

        /// <summary>
        /// Current mode; it stays stored while the system is disabled and is reapplied by
        /// SetEnableSystem.
        /// </summary>
        TirePressureType _tirePressureState;
        bool isPunctureBreakDown = false;
        bool isBlowoutLeftTireBreakDown = false;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _breakdownController = _vehicleService.MainVehicle.BreakdownController;
            _breakdownController.OnBrokendown += OnBreakDown;
            // Both handlers are removed in Shutdown.
            _breakdownController.OnRepaired += OnBreakRepair;            
        }

        public override void InjectDependencies(IContainer container)
        {
            _vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;
            _vPTirePressureEmulator = _vehicleBase.GetComponentInChildren<VPTirePressureEmulator>();
        }

        public override void OnFixedUpdate()
        {
            // When the system is disabled, the speed warning keeps its last value because it is no
            // longer recomputed.
            if (_enableSystem && ObjectUtil.IsNotNull(_vehicleBase))
            {
                currentSpeed = MathUtility.FastAbs(_vehicleBase.speed);
                CheckVelocity();
            }
        }

        public override void Init()
        {
            _inflationLoad = false;
            _inflationStandBy = false;
            // Only flags and state are set here; the emulator's pressure ratio changes only when
            // SetEnableSystem or SetInput runs with the system enabled.
            _inflationTrail = true;
            _tirePressureState = TirePressureType.Trail;
            _inflationSpeed = 0f;
            _inflationBurst = 0f;
        }

        public override void Shutdown()
        {
            _breakdownController.OnBrokendown -= OnBreakDown;
            _breakdownController.OnRepaired -= OnBreakRepair;
        }

        public void SetEnableSystem(bool enableSystem)
        {
            _enableSystem = enableSystem;
            // Reapplies the stored mode; when disabling, SetInput returns at once, so the emulator
            // keeps its last ratio.
            SetInput(_tirePressureState);
        }

        public void SetInput(TirePressureType tirePressureType)
        {
            // Input is ignored while disabled, so the stored mode does not change.
            if (!_enableSystem) return;

            _tirePressureState = tirePressureType;
            switch (tirePressureType)
            {
                case TirePressureType.Road:
                    _vPTirePressureEmulator.pressureRatio = _roadPressureRatio;
                    _inflationRoad = true;
                    _inflationTrail = false;
                    _inflationSand = false;
                    _inflationCritic = false;
                    break;
                case TirePressureType.Trail:
                    _vPTirePressureEmulator.pressureRatio = _trailPressureRatio;
                    _inflationRoad = false;
                    _inflationTrail = true;
                    _inflationSand = false;
                    _inflationCritic = false;
                    break;
                case TirePressureType.Sand:
                    _vPTirePressureEmulator.pressureRatio = _sandPressureRatio;
                    _inflationRoad = false;
                    _inflationTrail = false;
                    _inflationSand = true;
                    _inflationCritic = false;
                    break;
                case TirePressureType.Critic:
                    _vPTirePressureEmulator.pressureRatio = _criticPressureRatio;
                    _inflationRoad = false;
                    _inflationTrail = false;
                    _inflationSand = false;
                    _inflationCritic = true;
                    break;
                // Default leaves the ratio and flags unchanged, but it is still stored and passed
                // to the material update as its name.
                default:
                    break;
            }

            _physicEnvironmentService.UpdatePhysicMaterialWithPressureTire(_tirePressureState.ToString());
        }


        public void SetInflationLoad(bool load)
        {
            _inflationLoad = load;
        }

        public void SetInflationStandBy(bool standBy)
        {
            _inflationStandBy = standBy;
        }

        private void SetInflationSpeed(float state)
        {
            _inflationSpeed = state;
        }

        private void SetInflationBurst(float state)
        {
            _inflationBurst = state;
        }

        private void CheckVelocity()
        {
            float exceededMaxSpeed = 0;
            float tirePressureSpeed = 0;

            // A blowout (burst level 2) skips the speed check, which forces the warning to 0.
            if (_inflationBurst != 2)
                exceededMaxSpeed = GetExceededMaxSpeed();

            if (exceededMaxSpeed > 0)
            {
                bool isExceededCritical = IsSpeedExceeded20Percent(exceededMaxSpeed);
                // Example in Trail: the limit is 18.0556, so 20 gives level 1 and 22 gives level
                // 2, because 22 is above 18.0556 × 1.2 ≈ 21.667.
                tirePressureSpeed = isExceededCritical ? 2 : 1;
            }

            if (_inflationSpeed != tirePressureSpeed)
                SetInflationSpeed(tirePressureSpeed);
        }

        /// <summary>
        /// Returns the limit that was crossed, not the excess, or 0 when speed is within the limit
        /// or the mode is Default.
        /// </summary>
        private float GetExceededMaxSpeed()
        {
            float exceededMaxSpeed = 0;
            switch (_tirePressureState)
            {
                case TirePressureType.Road:
                    if (currentSpeed > roadMaxSpeed)
                        exceededMaxSpeed = roadMaxSpeed;
                    break;
                case TirePressureType.Trail:
                    if (currentSpeed > trailMaxSpeed)
                        exceededMaxSpeed = trailMaxSpeed;
                    break;
                case TirePressureType.Sand:
                    if (currentSpeed > sandMaxSpeed)
                        exceededMaxSpeed = sandMaxSpeed;
                    break;
                case TirePressureType.Critic:
                    if (currentSpeed > criticMaxSpeed)
                        exceededMaxSpeed = criticMaxSpeed;
                    break;
            }
            return exceededMaxSpeed;
        }

        private bool IsSpeedExceeded20Percent(float exceededMaxSpeed)
        {
            float exceededMaxSpeed20Percent = 0f;
            exceededMaxSpeed20Percent = exceededMaxSpeed + exceededMaxSpeed * .2f;
            // Strictly greater, so a speed exactly 20% over the limit stays at level 1.
            return currentSpeed > exceededMaxSpeed20Percent;
        }

        private void OnBreakDown(Breakdown.Breakdown breakdown)
        {
            // Breakdowns other than puncture and left-tire blowout return without changing the
            // burst level.
            if (breakdown.Id == Id.Puncture)
                isPunctureBreakDown = true;
            else if (breakdown.Id == Id.BlowoutLeftTire)
                isBlowoutLeftTireBreakDown = true;
            else
                return;

            UpdateInflationBurst();
        }

        private void OnBreakRepair(Breakdown.Breakdown breakdown)
        {
            if (breakdown.Id == Id.Puncture)
                isPunctureBreakDown = false;
            else if (breakdown.Id == Id.BlowoutLeftTire)
                isBlowoutLeftTireBreakDown = false;
            else
                return;

            UpdateInflationBurst();
        }

        private void UpdateInflationBurst()
        {
            float inflationBurstValue = 0f;

            // Blowout takes precedence: with both active the level is 2, and repairing only the
            // blowout drops it to 1 while the puncture remains.
            if (isBlowoutLeftTireBreakDown)
                inflationBurstValue = 2f;
            else if (isPunctureBreakDown)
                inflationBurstValue = 1f;
            else
                inflationBurstValue = 0f;

            if (_inflationBurst != inflationBurstValue)
                SetInflationBurst(inflationBurstValue);
        }
    }
}
