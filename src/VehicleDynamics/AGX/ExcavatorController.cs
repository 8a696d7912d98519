/*
 * Maps four speed commands onto the swing, boom, arm and bucket hinges through their target-speed
 * and lock controllers, which the base class drives each frame. Parallel arrays indexed 0 to 3 in
 * that order hold each hinge, its controllers, its command, its scale and whether it is being
 * driven. A driven hinge ramps toward command times scale times the RPM factor; a released one is
 * locked once at its current angle. The boom and bucket angles, sign-flipped into degrees, also
 * tell whether the bucket is raised for unloading.
 */
using AGXUnity;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    /// <summary>
    /// The excavator's implements: swing, boom, arm and bucket hinges, each moved by its normalized speed command
    /// while the controller is enabled, the engine runs and the hydraulics are not locked; released, locked.
    /// </summary>
    public class ExcavatorController : MachineryAGXController, IBucket
    {
        /// <summary>
        /// A command counts as zero when Mathf.Approximately says so, and the hinge is then locked.
        /// </summary>
        public float NormalizedSwingSpeedCmd { get; set; }
        public float NormalizedBoomSpeedCmd { get; set; }
        public float NormalizedArmSpeedCmd { get; set; }
        public float NormalizedBucketSpeedCmd { get; set; }

        [SerializeField]
        private Constraint _swingHinge;
        [SerializeField]
        private Constraint _boomHinge;
        [SerializeField]
        private Constraint _armHinge;
        [SerializeField]
        private Constraint _bucketHinge;

        /// <summary>
        /// Per-hinge scales; e.g. a bucket command of 1 at an RPM factor of 0.5 targets 1 × 0.8 ×
        /// 0.5 = 0.4.
        /// </summary>
        [SerializeField]
        private float swingMod = 0.5f;
        [SerializeField]
        private float boomMod = 0.5f;
        [SerializeField]
        private float armMod = 0.6f;
        [SerializeField]
        private float bucketMod = 0.8f;

        /// <summary>
        /// Thresholds in degrees, compared against BucketValue and BoomValue.
        /// </summary>
        [SerializeField]
        private float MinThresholdUnloadingForBucket = -60;
        [SerializeField]
        private float MinThresholdUnloadingForBoom = 10;

        private Constraint[] _hinges;
        private TargetSpeedController[] _speedControllers;
        private LockController[] _lockControllers;
        /// <summary>
        /// True while a hinge is speed-driven; LockHinge acts only then, so the lock is taken once
        /// on release, and a hinge never driven since initialisation is left as it is.
        /// </summary>
        private bool[] _active;
        private IHydraulicLock _hydraulicLock;

        /// <summary>
        /// A hinge angle of -0.3 rad reads as about 17.2 degrees here, above the boom threshold of
        /// 10.
        /// </summary>
        public float BoomValue => -GetHingeDegrees(_boomHinge);

        public float BucketValue => -GetHingeDegrees(_bucketHinge);

        /// <summary>
        /// E.g. a bucket hinge at 1.2 rad reads as about -68.8 degrees, below -60, so with the boom
        /// above 10 this is true.
        /// </summary>
        public bool IsUnloading => BucketValue < MinThresholdUnloadingForBucket && BoomValue > MinThresholdUnloadingForBoom;

        /// <summary>
        /// Only the boom angle counts; the bucket angle is ignored here.
        /// </summary>
        public bool IsUnloadingPosition => BoomValue > MinThresholdUnloadingForBoom;

        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);
            // With no hydraulic lock component this stays null and the lock check is skipped.
            _hydraulicLock = container.GetVehicleComponent<IHydraulicLock>();
        }

        protected override void InitializeConstraintsReferences()
        {
            // This order fixes the index each command and scale takes in SetConstraintsSpeed.
            _hinges = new[] { _swingHinge, _boomHinge, _armHinge, _bucketHinge };
            _speedControllers = new TargetSpeedController[_hinges.Length];
            _lockControllers = new LockController[_hinges.Length];
            _active = new bool[_hinges.Length];
            for (int i = 0; i < _hinges.Length; i++)
            {
                _speedControllers[i] = GetTargetSpeedController(_hinges[i]);
                _lockControllers[i] = GetLockController(_hinges[i]);
            }
            // Setting _init lets the base Update start driving the hinges and stops a second
            // initialisation.
            _init = true;
        }

        protected override void SetConstraintsSpeed()
        {
            // While locked, no command is read; already-locked hinges are left untouched by
            // LockHinge.
            if (_hydraulicLock != null && _hydraulicLock.IsLocked)
            {
                LockConstraints();
                return;
            }

            float[] commands = { NormalizedSwingSpeedCmd, NormalizedBoomSpeedCmd, NormalizedArmSpeedCmd, NormalizedBucketSpeedCmd };
            float[] mods = { swingMod, boomMod, armMod, bucketMod };
            for (int i = 0; i < _hinges.Length; i++)
            {
                // engineOn was refreshed by the base Update just before this call.
                if (engineOn && HasValue(commands[i]))
                {
                    // The lock is released before the speed controller takes over, so the two
                    // never act at once.
                    _lockControllers[i].Enable = false;
                    _speedControllers[i].Enable = true;
                    // Ramps from the current target toward the scaled command by at most
                    // maxAcceleration per second.
                    _speedControllers[i].Speed = CalculateSpeed(commands[i] * mods[i] * RPMmod, _speedControllers[i].Speed, maxAcceleration);
                    _active[i] = true;
                }
                else
                {
                    // Reached when the command is zero or the engine is off.
                    LockHinge(i);
                }
            }
        }

        protected override void LockConstraints()
        {
            for (int i = 0; i < _hinges.Length; i++)
            {
                LockHinge(i);
            }
        }

        protected override void ControllerConstraintsReset()
        {
            for (int i = 0; i < _hinges.Length; i++)
            {
                // Runs for every hinge regardless of _active, leaving each with its lock off and a
                // zero target speed.
                ResetConstraint(_hinges[i], _speedControllers[i], _lockControllers[i]);
            }
        }

        private void LockHinge(int i)
        {
            if (!_active[i])
            {
                return;
            }

            // _active is cleared even when the hinge is missing and nothing was locked.
            LockConstraint(_hinges[i], _speedControllers[i], _lockControllers[i]);
            _active[i] = false;
        }
    }
}
