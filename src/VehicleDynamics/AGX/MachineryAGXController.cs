/*
 * Template base: subclasses supply four hooks for finding, driving, locking and resetting their
 * constraints, and this class decides when each runs. Initialisation comes from
 * InitWithDependencies, or from Start in a test scene; either path relies on the subclass setting
 * _init, since Update does nothing until it is true. Each initialised Update refreshes engineOn
 * and RPMmod from the parent CombustionEngineBase before calling SetConstraintsSpeed, so
 * subclasses read this frame's values. The helpers keep one convention: a constraint is either
 * speed-driven, or locked at its current angle with speed zero.
 */
using AGXUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    /// <summary>
    /// Base of the controllers that drive a machine's AGX constraints: it finds their controllers once the machine
    /// is set going (at Start in test_scene), sets their speeds each frame while the controller is enabled, and
    /// locks and resets them when it is switched off. The engine's state and RPM scale the hydraulics.
    /// </summary>
    public abstract class MachineryAGXController : BaseVehicleComponent
    {
        /// <summary>
        /// Set directly, as from the inspector, this field bypasses the lock-and-reset done by the
        /// property setter.
        /// </summary>
        [SerializeField]
        protected bool controllerEnabled;
        /// <summary>
        /// Largest change of target speed per second, applied by CalculateSpeed.
        /// </summary>
        [SerializeField]
        protected float maxAcceleration = 1f;
        /// <summary>
        /// RPM at which the hydraulics reach full speed; e.g. 1100 RPM gives an RPM factor of 0.5,
        /// and anything above 2200 clamps to 1.
        /// </summary>
        [SerializeField]
        protected float maxRPM = 2200f;

        protected bool isTestScene;
        /// <summary>
        /// Set by subclasses at the end of InitializeConstraintsReferences.
        /// </summary>
        protected bool _init;
        protected bool engineOn;
        protected float RPMmod;

        private CombustionEngineBase _driveTrain;

        public bool ControllerEnabled
        {
            get
            {
                return controllerEnabled;
            }
            set
            {
                // Setting the same value again does nothing, so a second disable does not relock.
                if (controllerEnabled == value)
                {
                    return;
                }

                controllerEnabled = value;
                // Only disabling acts here, and only once constraints are known; enabling just
                // lets the next Update drive them.
                if (!controllerEnabled && _init)
                {
                    // Lock then reset: the net result is every constraint with its lock off and a
                    // zero target speed.
                    LockConstraints();
                    ControllerConstraintsReset();
                }
            }
        }

        #region Template
        protected abstract void InitializeConstraintsReferences();

        protected abstract void LockConstraints();

        protected abstract void SetConstraintsSpeed();

        protected abstract void ControllerConstraintsReset();
        #endregion

        public override void InitWithDependencies()
        {
            // Guards against building the controller references twice.
            if (!_init)
            {
                InitializeConstraintsReferences();
            }
        }

        protected virtual void Start()
        {
            // A substring match, so any scene whose name contains test_scene counts.
            isTestScene = SceneManager.GetActiveScene().name.Contains("test_scene");
            if (isTestScene && !_init)
            {
                InitializeConstraintsReferences();
            }
        }

        protected virtual void Update()
        {
            if (!_init)
            {
                return;
            }

            // Looked up lazily and retried every frame while no engine is found.
            if (_driveTrain == null)
            {
                _driveTrain = GetComponentInParent<CombustionEngineBase>();
            }
            engineOn = _driveTrain != null && _driveTrain.IsEngineStarted();
            // With no engine, or the engine off, the factor is 0, so every scaled command becomes
            // 0.
            RPMmod = engineOn ? Mathf.Clamp01(_driveTrain.GetRPM() / maxRPM) : 0f;

            // Engine state is refreshed even while the controller is disabled.
            if (controllerEnabled)
            {
                SetConstraintsSpeed();
            }
        }

        #region Constraints
        protected virtual float CalculateSpeed(float desiredSpeed, float currentSpeed, float maxAcceleration)
        {
            // E.g. current 0, target 0.4, maxAcceleration 1 and a frame of 0.02 s advance 0.02 per
            // frame, reaching 0.4 after 20 frames.
            return Mathf.MoveTowards(currentSpeed, desiredSpeed, maxAcceleration * Time.deltaTime);
        }

        protected TargetSpeedController GetTargetSpeedController(Constraint constraint)
        {
            return constraint.GetController<TargetSpeedController>();
        }

        protected LockController GetLockController(Constraint constraint)
        {
            return constraint.GetController<LockController>();
        }

        protected agx.Prismatic InitializeNativePrismatic(Constraint constraint)
        {
            return new agx.Prismatic(constraint.GetInitialized<Constraint>());
        }

        protected void SetPrismaticSpeed(agx.Prismatic prismatic, TargetSpeedController speedController, float value, float mod, float rpmMod)
        {
            // A null prismatic leaves the speed controller untouched.
            if (prismatic == null)
            {
                return;
            }

            speedController.Enable = true;
            // The lock controller is not touched here, so a caller must release any lock itself.
            speedController.Speed = CalculateSpeed(value * mod * rpmMod, speedController.Speed, maxAcceleration);
        }

        protected void LockConstraint(Constraint constraint, TargetSpeedController speedController, LockController lockController)
        {
            // Unity's bool check skips a missing or destroyed constraint.
            if (!constraint)
            {
                return;
            }

            speedController.Speed = 0;
            // Locking at the current angle keeps the joint where it stopped instead of pulling it
            // elsewhere.
            lockController.Position = constraint.GetCurrentAngle();
            lockController.Enable = true;
        }

        protected void ResetConstraint(Constraint constraint, TargetSpeedController speedController, LockController lockController)
        {
            if (!constraint)
            {
                return;
            }

            lockController.Enable = false;
            speedController.Enable = true;
            speedController.Speed = 0;
        }

        protected bool HasValue(float value)
        {
            // E.g. 1e-7 counts as no command.
            return !Mathf.Approximately(value, 0f);
        }

        protected float GetHingeDegrees(Constraint hinge)
        {
            // A missing hinge reads 0 degrees, so neither unloading check can pass through it.
            return hinge ? hinge.GetCurrentAngle() * Mathf.Rad2Deg : 0f;
        }
        #endregion
    }
}
