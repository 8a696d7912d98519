/*
 * InjectDependencies picks up the hydraulic lock, and InitializeConstraintsReferences fetches the
 * dump hinge's speed, lock and range controllers. SetConstraintsSpeed then either drives the hinge
 * or locks it. _dumpActive records whether the hinge is being driven, so LockConstraints locks it
 * once on release rather than on every step. GetNormalizedBucketAngle reads the hinge angle
 * against its range.
 */
using AGXUnity;
using UnityEngine;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    /// <summary>
    /// The dumper's dump body: NormalizedDumpSpeedCmd tips or lowers it on its hinge while the controller is
    /// enabled, the engine runs and the hydraulics are not locked; released, the hinge is locked.
    /// </summary>
    public class DumperController : MachineryAGXController
    {
        public DumperSuspensionController dumperSuspensionController = new DumperSuspensionController();

        [SerializeField]
        private Constraint _dumpHinge;
        [SerializeField]
        private float dumpMod = 0.3f;

        private TargetSpeedController _dumpSpeedController;
        private LockController _dumpLockController;
        private RangeController _dumpRangeController;
        private IHydraulicLock _hydraulicLock;
        private bool _dumpActive;

        public float NormalizedDumpSpeedCmd { get; set; }

        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);
            _hydraulicLock = container.GetVehicleComponent<IHydraulicLock>();
        }

        // 0 lowered, 1 fully tipped
        public float GetNormalizedBucketAngle()
        {
            if (_dumpRangeController == null)
            {
                return 0f;
            }
            // InverseLerp clamps to 0..1: with a range of 0..1.2, an angle of 0.6 gives 0.5.
            return Mathf.InverseLerp(_dumpRangeController.Range.Min, _dumpRangeController.Range.Max, _dumpHinge.GetCurrentAngle());
        }

        protected override void InitializeConstraintsReferences()
        {
            _dumpSpeedController = GetTargetSpeedController(_dumpHinge);
            _dumpLockController = GetLockController(_dumpHinge);
            _dumpRangeController = _dumpHinge.GetController<RangeController>();
            _init = true;
        }

        protected override void SetConstraintsSpeed()
        {
            // The hydraulic lock overrides any command; with no lock component, the dump is never
            // held by it.
            if (_hydraulicLock != null && _hydraulicLock.IsLocked)
            {
                LockConstraints();
                return;
            }

            if (engineOn && HasValue(NormalizedDumpSpeedCmd))
            {
                _dumpLockController.Enable = false;
                _dumpSpeedController.Enable = true;
                // The target speed is the command scaled by dumpMod and RPMmod, for example 1 ×
                // 0.3 × 1 = 0.3. It is passed to CalculateSpeed together with the present speed
                // and maxAcceleration.
                _dumpSpeedController.Speed = CalculateSpeed(NormalizedDumpSpeedCmd * dumpMod * RPMmod, _dumpSpeedController.Speed, maxAcceleration);
                _dumpActive = true;
                return;
            }

            LockConstraints();
        }

        protected override void LockConstraints()
        {
            // Without this check, the hinge would be relocked on each step that has no command.
            if (!_dumpActive)
            {
                return;
            }

            LockConstraint(_dumpHinge, _dumpSpeedController, _dumpLockController);
            _dumpActive = false;
        }

        protected override void ControllerConstraintsReset()
        {
            ResetConstraint(_dumpHinge, _dumpSpeedController, _dumpLockController);
        }
    }
}
