/*
 * Drives a wheel loader's boom and bucket prismatic cylinders and its single-hinge steering
 * through AGX speed, lock and range controllers. Normalized commands reach SetBoom and SetBucket
 * through SetConstraintsSpeed, which locks both joints while the hydraulic lock is engaged; in
 * test scenes they also come from inspector sliders. Kickout modes replace operator input with a
 * capped-speed move toward a saved boom or bucket angle. Floating mode frees the boom by disabling
 * its speed and range controllers. InitializeConstraintsReferences must run first: it fills the
 * controller fields and sets _init, which gates Update.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using AGXUnity;
using UnityEngine.SceneManagement;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public class WheelLoaderController : MachineryAGXController, IWheelLoaderAGX, IBucket
    {
        /// <summary>
        /// Normalized boom command applied by SetBoomSpeed; a negative value also cancels an active
        /// boom kickout through SetBoom.
        /// </summary>
        public float NormalizedBoomSpeedCmd
        {
            get;
            set;
        }
        public float NormalizedBucketSpeedCmd
        {
            get;
            set;
        }

        /// <summary>
        /// Inspector sliders used only in test scenes and only while controllerEnabled is false;
        /// Update feeds them to SetSteer, SetBoom and SetBucket.
        /// </summary>
        [SerializeField]
        [Range(-1, 1)]
        private float _boom;
        [SerializeField]
        [Range(-1, 1)]
        private float _bucket;
        [SerializeField]
        [Range(-1, 1)]
        private float _drive;
        [SerializeField]
        [Range(-1, 1)]
        private float _steer;

        [SerializeField]
        private Constraint BoomPrismatic;
        [SerializeField]
        private Constraint BucketPrismatic;

        /// <summary>
        /// Gain passed with RPMmod to SetPrismaticSpeed for operator boom commands; kickout moves
        /// pass 1 for both instead.
        /// </summary>
        [SerializeField]
        private float boomMod = 4;
        [SerializeField]
        private float bucketMod = 0.8f;
        [SerializeField]
        private float driveMod = 0.8f;
        [SerializeField]
        [Range(0, 3)]
        private float steerMod = 0.8f;

        [SerializeField]
        private Constraint _bucketHinge;
        [SerializeField]
        private Constraint _boomHinge;

        /// <summary>
        /// Set when a speed command is given to the joint and cleared when it is locked, so
        /// LockBoom and LockBucket act only on the first call after movement.
        /// </summary>
        private bool _boomActive;
        private bool _bucketActive;

        #region Private Properties
        private RangeController _boomRangeController      = null;
        private TargetSpeedController _boomSpeedController = null;

        private TargetSpeedController _bucketSpeedController = null;

        private TargetSpeedController _steerSpeedController = null;

        private RangeController _bucketRangeController = null;

        private LockController _bucketLockController = null;
        private LockController _boomLockController   = null;

        [HideInInspector]
        public agx.Prismatic _boomNativePrismatic = null;

        [HideInInspector]
        public agx.Prismatic _bucketNativePrismatic = null;
        #endregion

        private IHydraulicLock _hydraulicLock;
        public bool IsBoomActive
        {
            get
            {
                return _boomActive;
            }
        }

        public bool IsBucketActive
        {
            get
            {
                return _bucketActive;
            }
        }

        public bool FloatingMode { get; set; }
        public bool InputsBlocked { get; set; }

        #region Kick Outs
        public bool KickoutBoomButtonActive { get; private set; }
        public bool KickoutBoomBottomModeActive { get; private set; }
        public bool KickoutBoomTopModeActive { get; private set; }
        /// <summary>
        /// Saved kickout angles are in BoomValue units; NaN means none is saved, and Start resets
        /// all four to NaN.
        /// </summary>
        public float KickoutBoomTopPosSaved { get; private set; }
        public float KickoutBoomBottomPosSaved { get; private set; }
        public float KickoutBoomPosTarget { get; private set; }

        public bool KickoutBucketButtonActive { get; private set; }
        public bool KickoutBucketBottomModeActive { get; private set; }
        public bool KickoutBucketTopModeActive { get; private set; }
        public float KickoutBucketTopPosSaved { get; private set; }
        public float KickoutBucketBottomPosSaved { get; private set; }
        public float KickoutBucketPosTarget { get; private set; }
        #endregion

        /// <summary>
        /// Boom angle as the negated degree reading of _boomHinge; it is 0 when BoomPrismatic, not
        /// the hinge, is unassigned.
        /// </summary>
        public float BoomValue
        {
            get
            {
                if (BoomPrismatic != null)
                {
                    return -GetHingeDegrees(_boomHinge);
                }
                return 0;
            }
        }

        public float BucketValue
        {
            get
            {
                if (BucketPrismatic != null)
                {
                    return -GetHingeDegrees(_bucketHinge);
                }
                return 0;
            }
        }
        [Header("Floating")]
        private float kickoutBoomSpeed = 0.2f;
        private float kickoutBucketSpeed = 0.2f;

        /// <summary>
        /// Outside test scenes the hydraulic lock comes from the dependency container, inside them
        /// from a parent component; IsHydraulicLocked needs one of the two.
        /// </summary>
        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);
            if (!isTestScene)
            {
                _hydraulicLock = container.GetVehicleComponent<IHydraulicLock>();
            }
            else
            {
                _hydraulicLock = GetComponentInParent<IHydraulicLock>();
            }
        }

        protected override void Start()
        {
            // Any active scene whose name contains test_scene enables the test-scene branches in
            // InjectDependencies, Start and Update.
            isTestScene = SceneManager.GetActiveScene().name.Contains("test_scene");
            base.Start();
            // NaN marks each kickout position as unsaved, so the kickout modes cannot be activated
            // until a Save call records a value.
            KickoutBoomTopPosSaved = float.NaN;
            KickoutBoomBottomPosSaved = float.NaN;

            KickoutBucketTopPosSaved = float.NaN;
            KickoutBucketBottomPosSaved = float.NaN;
            // Only test scenes continue, fetching and initializing the steer component and taking
            // the hydraulic lock from a parent.
            if (!isTestScene)
            {
                return;
            }
            _singleHingeSteer = GetComponent<SteerSingleHingeAGX>();
            _singleHingeSteer.Init();
            if (!isTestScene)
            {
                _hydraulicLock = GetComponent<IHydraulicLock>();
            }
            else
            {
                _hydraulicLock = GetComponentInParent<IHydraulicLock>();
            }
        }

        protected override void Update()
        {
            base.Update();

            // _init is set by InitializeConstraintsReferences; until then no controller field is
            // filled.
            if (!_init)
            {
                return;
            }

            // With is982 set, the bucket's upper range follows the boom angle every frame through
            // SetRange.
            if (is982)
            {
                SetRange();
            }

            if (!isTestScene)
            {
                return;
            }

            if (!controllerEnabled)
            {
                if (_singleHingeSteer.SteerHinge)
                {
                    SetSteer(_steer);
                }
                if (BoomPrismatic)
                {
                    SetBoom(_boom);
                }
                if (BucketPrismatic)
                {
                    SetBucket(_bucket);
                }
            }
            // Outside test scenes this method returns early, so the steer component's OnUpdate is
            // called here only in test scenes.
            _singleHingeSteer.OnUpdate();
        }

        public bool IsHydraulicLocked()
        {
            return _hydraulicLock.IsLocked;
        }

        /// <summary>
        /// The sign is flipped: a value of 0.3 reaches the steer component as -0.3.
        /// </summary>
        public void SetSteer(float value)
        {
            _singleHingeSteer.NormalizedSteer = -value;
        }

        /// <summary>
        /// There are three cases. With no kickout running and floating mode off, the lock is
        /// released and the boom is driven at value scaled by boomMod and RPMmod. In floating mode,
        /// a positive value leaves floating mode without moving the boom in this call, while zero
        /// or negative input keeps floating mode. With a kickout running, a negative value cancels
        /// it and any other value continues the move toward the saved angle.
        /// </summary>
        public void SetBoom(float value)
        {
            if (!IsKickoutBoomTopWorking() && !IsKickoutBoomBottomWorking())
            {
                if (!FloatingMode)
                {
                    _boomLockController.Enable = false;
                    SetPrismaticSpeed(_boomNativePrismatic, _boomSpeedController, value, boomMod, RPMmod);
                    _boomActive = true;
                }
                else
                {
                    if (value > 0)
                    {
                        FloatingModeEnabled(false);
                    }
                }
            }
            else
            {
                if (value < 0)
                {
                    DeactivateKickoutBoomTopAndBottomMode();
                }
                else
                {
                    KickoutBoomController();
                }
            }
        }
        /// <summary>
        /// Works like SetBoom without the floating case: while a bucket kickout runs, input below 0
        /// cancels it and 0 or above steps it toward the saved angle.
        /// </summary>
        public void SetBucket(float value)
        {
            if (!IsKickoutBucketTopWorking() && !IsKickoutBucketBottomWorking())
            {
                _bucketLockController.Enable = false;
                SetPrismaticSpeed(_bucketNativePrismatic, _bucketSpeedController, value, bucketMod, RPMmod);
                _bucketActive = true;
            }
            else
            {
                if (value < 0)
                {
                    DeactivateKickoutBucketTopAndBottomMode();
                }
                else
                {
                    KickoutBucketController();
                }
            }
        }

        #region Methods

        /// <summary>
        ///     Method to initialize all controllers from all components
        /// </summary>
        protected override void InitializeConstraintsReferences()
        {
            // Each prismatic is optional, and an unassigned one leaves its controllers null. The
            // SteerSingleHingeAGX component must be on the same GameObject, because it is
            // initialized without a null check.
            if (BoomPrismatic)
            {
                _boomSpeedController = GetTargetSpeedController(BoomPrismatic);
                _boomLockController = GetLockController(BoomPrismatic);
                _boomNativePrismatic = InitializeNativePrismatic(BoomPrismatic);
                _boomRangeController = BoomPrismatic.GetController<RangeController>();
            }
            if (BucketPrismatic)
            {
                _bucketSpeedController = GetTargetSpeedController(BucketPrismatic);
                _bucketLockController = GetLockController(BucketPrismatic);
                _bucketNativePrismatic = InitializeNativePrismatic(BucketPrismatic);
                _bucketRangeController = BucketPrismatic.GetController<RangeController>();
            }
            _singleHingeSteer = GetComponent<SteerSingleHingeAGX>();
            _singleHingeSteer.Init();
            if (_singleHingeSteer.SteerHinge)
            {
                _steerSpeedController = GetTargetSpeedController(_singleHingeSteer.SteerHinge);
            }
            _init = true;
        }

        protected override void LockConstraints()
        {
            LockBoom();
            LockBucket();
        }

        /// <summary>
        /// The hydraulic lock overrides both commands: while it is engaged, the joints are locked
        /// and no input is applied.
        /// </summary>
        protected override void SetConstraintsSpeed()
        {
            if (IsHydraulicLocked())
            {
                LockConstraints();
                return;
            }

            SetBoomSpeed();
            SetBucketSpeed();
        }

        protected override void ControllerConstraintsReset()
        {
            ResetConstraint(BoomPrismatic, _boomSpeedController, _boomLockController);
            ResetConstraint(BucketPrismatic, _bucketSpeedController, _bucketLockController);
        }

        private void SetBoomSpeed()
        {
            // The boom moves only with the engine on, a command that HasValue accepts, and no
            // attempt to push past the range. At or above Max a positive command is refused, and
            // at or below Min a negative one, so driving back into the range stays possible.
            // Otherwise the boom is locked.
            if (engineOn &&
                HasValue(NormalizedBoomSpeedCmd) &&
                !IsConstraintOnMaxRange(BoomPrismatic, NormalizedBoomSpeedCmd, _boomRangeController) &&
                !IsConstraintOnMinRange(BoomPrismatic, NormalizedBoomSpeedCmd, _boomRangeController))
            {
                SetBoom(NormalizedBoomSpeedCmd);
                return;
            }

            LockBoom();
        }

        private void SetBucketSpeed()
        {
            // Unlike the boom command, the bucket command is not checked against the range here.
            if (engineOn &&
                HasValue(NormalizedBucketSpeedCmd))
            {
                SetBucket(NormalizedBucketSpeedCmd);
                return;
            }

            LockBucket();
        }

        private void LockBoom()
        {
            // Skipping when inactive means repeated calls each frame without input leave an
            // already locked joint alone.
            if (!_boomActive)
            {
                return;
            }

            LockConstraint(BoomPrismatic, _boomSpeedController, _boomLockController);
            _boomActive = false;
        }

        private void LockBucket()
        {
            if (!_bucketActive)
            {
                return;
            }

            LockConstraint(BucketPrismatic, _bucketSpeedController, _bucketLockController);
            _bucketActive = false;
        }
        #endregion

        #region Floating Mode
        public bool IsFloatingModeEnabled()
        {
            return FloatingMode;
        }
        /// <summary>
        /// Does nothing when the mode is unchanged. Entering floating mode frees the boom and
        /// clears both boom kickout modes; leaving it re-enables the boom controllers at zero
        /// speed.
        /// </summary>
        public void FloatingModeEnabled(bool value)
        {
            if (FloatingMode == value)
                return;

            FloatingMode = value;
            if (FloatingMode)
            {
                BoomPrismaticForceDisable();
                KickoutBoomTopModeActive = false;
                KickoutBoomBottomModeActive = false;
            }
            else
            {
                BoomPrismaticForceEnable();
            }
        }

        private void BoomPrismaticForceEnable()
        {
            _boomRangeController.Enable = true;
            _boomSpeedController.Enable = true;
            _boomSpeedController.Speed = 0;
        }

        private void BoomPrismaticForceDisable()
        {
            // Speed is zeroed before the controllers are disabled, and BoomPrismaticForceEnable
            // zeroes it again after re-enabling, so the boom resumes from rest.
            _boomSpeedController.Speed = 0;
            _boomRangeController.Enable = false;
            _boomSpeedController.Enable = false;
        }
        #endregion

        public float GetNormalizedCurrentSteer()
        {
            return _singleHingeSteer.GetNormalizedCurrentSteer();
        }

        #region Kick Outs
        public void SetKickoutBoomButtonActive(bool value)
        {
            if (KickoutBoomButtonActive == value)
            {
                return;
            }

            KickoutBoomButtonActive = value;
            if (!KickoutBoomButtonActive)
            {
                DeactivateKickoutBoomTopAndBottomMode();
            }
        }
        /// <summary>
        /// With the kickout button on, this selects the top kickout and leaves floating mode, but
        /// only if a top angle is saved. With the button off, it enters floating mode instead.
        /// </summary>
        public void ActivateKickoutBoomTopOrFloatingMode()
        {
            if (KickoutBoomButtonActive)
            {
                if (!float.IsNaN(KickoutBoomTopPosSaved))
                {
                    KickoutBoomTopModeActive = true;
                    KickoutBoomBottomModeActive = false;
                    FloatingModeEnabled(false);

                }
            }
            else
            {
                FloatingModeEnabled(true);
            }

        }
        public void ActivateKickoutBoomBottomMode()
        {
            if (KickoutBoomButtonActive && !float.IsNaN(KickoutBoomBottomPosSaved))
            {
                KickoutBoomBottomModeActive = true;
                KickoutBoomTopModeActive = false;
                FloatingModeEnabled(false);
            }
        }
        public void DeactivateKickoutBoomTopAndBottomMode()
        {
            KickoutBoomTopModeActive = false;
            KickoutBoomBottomModeActive = false;
        }
        /// <summary>
        /// Chooses the slot by which half of the range the joint angle is in. With Range Min 0 and
        /// Max 1 the midpoint is 0.5, so an angle of 0.6 saves the top slot and 0.4 saves the
        /// bottom one. The stored value is BoomValue.
        /// </summary>
        public void SaveKickoutBoomPos()
        {
            if (KickoutBoomButtonActive)
            {
                var midRange = (_boomRangeController.Range.Max + _boomRangeController.Range.Min) * 0.5f;
                if (BoomPrismatic.GetCurrentAngle() >= midRange)
                {
                    SaveKickoutBoomTopPos();
                }
                else
                {
                    SaveKickoutBoomBottomPos();
                }
            }
        }

        public void SaveKickoutBoomTopPos()
        {
            KickoutBoomTopPosSaved = BoomValue;
            print("KickoutBoomTopPos Saved " + KickoutBoomTopPosSaved);

        }
        private void SaveKickoutBoomBottomPos()
        {
            KickoutBoomBottomPosSaved = BoomValue;
            print("KickoutBoomBottomPos Saved " + KickoutBoomBottomPosSaved);

        }
        /// <summary>
        /// A kickout runs only while the button is on, its mode is selected and its angle has been
        /// saved.
        /// </summary>
        private bool IsKickoutBoomTopWorking()
        {
            return KickoutBoomButtonActive && KickoutBoomTopModeActive && !float.IsNaN(KickoutBoomTopPosSaved);
        }
        private bool IsKickoutBoomBottomWorking()
        {
            return KickoutBoomButtonActive && KickoutBoomBottomModeActive && !float.IsNaN(KickoutBoomBottomPosSaved);
        }

        private void KickoutBoomController()
        {
            if (IsKickoutBoomTopWorking())
            {
                KickoutBoomGoToTarget(KickoutBoomTopPosSaved);
            }
            else if (IsKickoutBoomBottomWorking())
            {
                KickoutBoomGoToTarget(KickoutBoomBottomPosSaved);
            }
        }

        /// <summary>
        /// Moves toward the target at kickoutBoomSpeed, slowing to the remaining gap near it, and
        /// stops within 0.01. With target 30 and BoomValue 20 the command is +0.2, at 29.9 it is
        /// +0.1, and at 29.995 the speed is set to 0.
        /// </summary>
        private void KickoutBoomGoToTarget(float boomTarget)
        {
            if (BoomValue != boomTarget)
            {
                var diff = boomTarget - BoomValue;
                var absDif = Mathf.Abs(diff);
                var signDif = Mathf.Sign(diff);
                if (absDif < 0.01f)
                {
                    SetPrismaticSpeed(_boomNativePrismatic, _boomSpeedController, 0, 1, 1);
                    _boomLockController.enabled = true;
                }
                else
                {
                    var curGoingSpeed = kickoutBoomSpeed;
                    if (absDif < kickoutBoomSpeed)
                    {
                        curGoingSpeed = absDif;
                    }
                    var speedCmd = signDif * curGoingSpeed;
                    _boomLockController.Enable = false;
                    _boomActive = true;
                    SetPrismaticSpeed(_boomNativePrismatic, _boomSpeedController, speedCmd, 1, 1);
                }
            }
            else
            {
                SetPrismaticSpeed(_boomNativePrismatic, _boomSpeedController, 0, 1, 1);
               _boomLockController.enabled = true;
            }
        }


        //kicko buttons
        public void SetKickoutBucketButtonActive(bool value)
        {

            // Unlike the boom version, there is no early return for an unchanged value, so turning
            // the button off always clears both bucket kickout modes.
            KickoutBucketButtonActive = value;
            if (!KickoutBucketButtonActive)
            {
                DeactivateKickoutBucketTopAndBottomMode();
            }

        }
        /// <summary>
        /// Despite the name, this never touches floating mode; it only selects the top bucket
        /// kickout when the button is on and a top angle is saved.
        /// </summary>
        public void ActivateKickoutBucketTopOrFloatingMode()
        {

            if (KickoutBucketButtonActive && !float.IsNaN(KickoutBucketTopPosSaved))
            {
                KickoutBucketTopModeActive = true;
                KickoutBucketBottomModeActive = false;
            }
        }
        public void ActivateKickoutBucketBottomMode()
        {

            if (KickoutBucketButtonActive && !float.IsNaN(KickoutBucketBottomPosSaved))
            {
                KickoutBucketBottomModeActive = true;
                KickoutBucketTopModeActive = false;
            }
        }
        public void DeactivateKickoutBucketTopAndBottomMode()
        {

            KickoutBucketTopModeActive = false;
            KickoutBucketBottomModeActive = false;
        }

        public void SaveKickoutBucketPos()
        {
            if (KickoutBucketButtonActive)
            {
                var midRange = (_bucketRangeController.Range.Max + _bucketRangeController.Range.Min) * 0.5f;
                if (BucketPrismatic.GetCurrentAngle() >= midRange)
                {
                    SaveKickoutBucketTopPos();
                }
                else
                {
                    SaveKickoutBucketBottomPos();
                }
            }


        }

        public void SaveKickoutBucketTopPos()
        {

            KickoutBucketTopPosSaved = BucketValue;
            print("bucket KickoutBucketTopPos Saved " + KickoutBucketTopPosSaved);
        }
        private void SaveKickoutBucketBottomPos()
        {

            KickoutBucketBottomPosSaved = BucketValue;
            print("bucket KickoutBucketBottomPos Saved " + KickoutBucketBottomPosSaved);

        }
        private bool IsKickoutBucketTopWorking()
        {
            return KickoutBucketButtonActive && KickoutBucketTopModeActive && !float.IsNaN(KickoutBucketTopPosSaved);
        }
        private bool IsKickoutBucketBottomWorking()
        {
            return KickoutBucketButtonActive && KickoutBucketBottomModeActive && !float.IsNaN(KickoutBucketBottomPosSaved);
        }

        private void KickoutBucketController()
        {
            if (IsKickoutBucketTopWorking())
            {
                KickoutBucketGoToTarget(KickoutBucketTopPosSaved);
            }
            else if (IsKickoutBucketBottomWorking())
            {
                KickoutBucketGoToTarget(KickoutBucketBottomPosSaved);
            }
        }

        /// <summary>
        /// The lock is released first. Within 0.01 of the target the joint is locked again through
        /// LockConstraint; otherwise it moves at up to kickoutBucketSpeed, so a gap of -5 gives
        /// -0.2 and a gap of 0.15 gives 0.15. An exact match changes nothing.
        /// </summary>
        private void KickoutBucketGoToTarget(float bucketTarget)
        {
            if (BucketValue != bucketTarget)
            {
                _bucketLockController.Enable = false;
                var diff = bucketTarget - BucketValue;
                var absDif = Mathf.Abs(diff);
                var signDif = Mathf.Sign(diff);
                if (absDif < 0.01f)
                {
                    LockConstraint(BucketPrismatic, _bucketSpeedController, _bucketLockController);
                    return;
                }

                var curGoingSpeed = kickoutBucketSpeed;
                if (absDif < kickoutBucketSpeed)
                {
                    curGoingSpeed = absDif;
                }
                var speedCmd = signDif * curGoingSpeed;
                SetPrismaticSpeed(_bucketNativePrismatic, _bucketSpeedController, speedCmd, 1, 1);
            }
        }
        #endregion
        // ViewDataPositions

        [SerializeField]
        public float MinThresholdInLoadingForBucket = -65;

        [SerializeField]
        private float MinThresholdUnloadingPositionForBucket = -50;
        [SerializeField]
        private float MinThresholdUnloadingPositionForBoom = 75;
        /// <summary>
        /// With the default thresholds, bucket -40 and boom 80 counts as an unloading position.
        /// Bucket -70 and boom 80 counts as IsUnloading instead.
        /// </summary>
        public bool IsUnloadingPosition
        {
            get
            {
                return BucketValue > MinThresholdUnloadingPositionForBucket && BoomValue > MinThresholdUnloadingPositionForBoom;
            }
        }
        public bool IsUnloading
        {
            get
            {
                return BucketValue < MinThresholdInLoadingForBucket && BoomValue > MinThresholdUnloadingPositionForBoom;
            }
        }

        public float rangeTest;
        public AnimationCurve curvaTest;
        /// <summary>
        /// Keeps the bucket range's Min and replaces its Max with curvaTest evaluated at the
        /// current BoomValue, so the bucket's upper limit depends on the boom angle.
        /// </summary>
        public void SetRange()
        {
            _bucketRangeController.Range = new RangeReal(_bucketRangeController.Range.Min, curvaTest.Evaluate(BoomValue));
        }

      private   SteerSingleHingeAGX _singleHingeSteer;

        /// <summary>
        /// Returns the desired speed unchanged, so current speed and maxAcceleration impose no
        /// ramp.
        /// </summary>
        protected override float CalculateSpeed(float desiredSpeed, float currentSpeed, float maxAcceleration)
        {
            return desiredSpeed;
        }

        public bool IsBoomInRange()
        {
            return IsConstraintInRange(BoomPrismatic, _boomRangeController);
        }

        public bool IsBucketInRange()
        {
            return IsConstraintInRange(BucketPrismatic, _bucketRangeController);
        }

        /// <summary>
        /// The comparisons are strict: an angle exactly on Min or Max counts as out of range.
        /// </summary>
        private bool IsConstraintInRange(Constraint constraint, RangeController rangeController)
        {
            return constraint.GetCurrentAngle() < rangeController.Range.Max &&
                constraint.GetCurrentAngle() > rangeController.Range.Min;
        }

        /// <summary>
        /// True only when the joint is at or past Max and the input would push it further positive;
        /// zero input never triggers it.
        /// </summary>
        private bool IsConstraintOnMaxRange(Constraint constraint, float input, RangeController rangeController)
        {
            return rangeController.Range.Max <= constraint.GetCurrentAngle() && input > 0;
        }

        private bool IsConstraintOnMinRange(Constraint constraint, float input, RangeController rangeController)
        {
            return rangeController.Range.Min >= constraint.GetCurrentAngle() && input < 0;
        }


        [SerializeField] private bool is982;
    }
}
