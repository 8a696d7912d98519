/*
 * Holds gear-lever state for a dumper and builds an AGX drivetrain gearbox and dry clutch from
 * serialized gear ratios. Several interface shift methods do nothing here, so the current gear is
 * changed only by writing the public fields. Initialize must run before ClucthPressed,
 * ClucthReleased or GetCustomRPMs, because those use the AGX objects it creates. GetCustomRPMs
 * derives an engine speed from vehicle ground speed through the current gear's ratio, and it never
 * reports less than the combustion engine rpm from the drivetrain.
 */
using System.Collections.Generic;
using agx;
using agxDriveTrain;
using Sirenix.OdinInspector;
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Crosstales;

using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    /// <summary>
    /// Gearbox for the dumper.
    /// </summary>
    public class DumperGearBox : BaseVehicleComponent, IGearboxExtended
    {
        /// <summary>
        /// Signed gear number. GetCustomRPMs reads gearRatios at currentGear + 1 and treats 0 and
        /// -1 as not driving, matching the AGX gearbox where index 1 is neutral.
        /// </summary>
        [HideInInspector] public int currentGear;

        [HideInInspector] public GearboxAutomaticGear currentGearLeverGear;
        public bool isAutomatic;

        [HideInInspector] public int currentDesiredGear;

        [SerializeField] protected DumperDrivetrain dumperDriveTrain;

        [SerializeField] protected VehicleDynamics.AGX.DumperBrakes dumperBrakes;

        /// <summary>
        /// Position in automaticGears. ShiftAutomaticMode moves it and clamps it to the list
        /// bounds.
        /// </summary>
        [SerializeField] private int automaticGearsIndex;

        [SerializeField] private List<GearboxAutomaticGear> automaticGears;

        [SerializeField] private int m_forwardGearCount;
        [SerializeField] private int m_reverseGearCount;

        protected bool _isBlocked;
        public bool IsBlocked => _isBlocked;
        public int ForwardGearCount { get => m_forwardGearCount; set => m_forwardGearCount = value; }
        public int ReverseGearCount { get => m_reverseGearCount; set => m_reverseGearCount = value; }
        public int PreselectedGear => currentDesiredGear;
        /// <summary>
        /// This gearbox has no continuous XE gear, so it reports 0.
        /// </summary>
        public float XEGear => 0;

        public int Gear()
        {
            return currentGear;
        }

        public GearboxAutomaticGear GetAutomaticMode()
        {
            return currentGearLeverGear;
        }

        public bool IsAutomatic()
        {
            return isAutomatic;
        }

        public bool IsManual()
        {
            return !isAutomatic;
        }

        public bool IsShifting()
        {
            return false;
        }

        public bool IsTemporalMode => false;

        public bool AutomaticGearUpRequiresThrottle { get; set; }

        public virtual void SetAutomaticMode(int mode)
        {
        }

        public virtual void SetAutomaticMode(GearboxAutomaticGear _mode)
        {
        }

        public virtual void ShiftSecuencialGear(int shift)
        {
        }

        void IGearbox.SetHandBrakeParking(int mode)
        {
        }

        public void SetBlocked(bool isBlocked)
        {
            _isBlocked = isBlocked;
        }

        public bool SetManualGear(int gear)
        {
            return false;
        }

        public void ShiftAutomaticMode(int shift)
        {
            // A blocked gearbox ignores automatic-mode shifts and leaves the index as it was.
            if (_isBlocked) return;

            automaticGearsIndex += shift;

            if (automaticGearsIndex < 0) automaticGearsIndex = 0;
            // Example: with 3 automatic gears, index 2 and a shift of +1, the index becomes 3 and
            // is then clamped back to 2.
            if (automaticGearsIndex > automaticGears.Count - 1) automaticGearsIndex = automaticGears.Count - 1;
        }


        public void ShiftManualGear(int shift)
        {
        }

        public GearboxType Type()
        {
            if (!isAutomatic) return GearboxType.Manual;

            return GearboxType.Automatic;
        }

        #region LEGACY

        public void SetAutoManualButton()
        {
        }

        #endregion

        #region AGX

        [HideInInspector] public GearBox AGXgearBox = null;
        [HideInInspector] public DryClutch AGXDryClutch = null;

        /// <summary>
        /// Serves both as the AGX gearbox ratio list and as the ratio table for GetCustomRPMs, so
        /// the two stay in step.
        /// </summary>
        [SerializeField] protected double[] gearRatios;

        [SerializeField] protected double[] rpmsTopRatios;

        [SerializeField] protected double[] rpmsBottonRatios;

        /// <summary>
        /// Extra factor applied after the gear ratio when converting ground speed to rpm in
        /// GetCustomRPMs.
        /// </summary>
        private const float finalGearRelation = 0.1f;
        protected const float defaultTorqueCapacty = 1225;

        #region initialization

        public virtual void Initialize()
        {
            InitializeGearBox();
            InitializeClutch();
            print("Dumper gearbox intialized");
        }

        private void InitializeGearBox()
        {
            AGXgearBox = new GearBox();
            AGXgearBox.setGearRatios(InitGearBox());
            AGXgearBox.setGear(1); //  1 is neutral gear
        }

        private void InitializeClutch()
        {
            AGXDryClutch = new DryClutch();

            // high torque capacity > not slip AE 80 torque is 980
            AGXDryClutch.setTorqueCapacity(10000000000);
            AGXDryClutch.setTimeConstant(1);
            // With manual mode on, engagement follows only the setEngage calls made by
            // ClucthPressed and ClucthReleased.
            AGXDryClutch.setManualMode(true);
        }

        public void ClucthPressed()
        {
            AGXDryClutch.setEngage(false);
        }

        public void ClucthReleased()
        {
            AGXDryClutch.setEngage(true);
        }

        /// <summary>
        /// Copies gearRatios into an AGX RealVector in array order, so array index equals AGX gear
        /// index.
        /// </summary>
        private RealVector InitGearBox()
        {
            RealVector ratios = new RealVector();

            foreach (var gearRatio in gearRatios)
            {
                ratios.Add(gearRatio);
            }

            return ratios;
        }


        #endregion

        public float GetCustomRPMs()
        {
            #region try using rpm's with the engaged gear

            // When the clutch is open, or the gear is 0 or -1, there is no wheel-to-engine link to
            // derive from, so the engine rpm is returned directly.
            if (!AGXDryClutch.isEngaged() || currentGear == 0 || currentGear == -1)
            {
                return dumperDriveTrain.GetRPMCombustionEngineAGX();
            }

            // Example: 5 m/s in a gear whose ratio is 20 gives 5 * 20 * 0.1 * 60 / 2.042035, which
            // is about 293.8 rpm.
            float crpms = dumperDriveTrain.GetSpeedMeterPerSecond() * (float) gearRatios[currentGear + 1] * finalGearRelation * 60f / 2.042035f;

            // Takes the larger of the derived value and the engine rpm, so a slow wheel speed
            // never pulls the reading below the engine.
            crpms = crpms > dumperDriveTrain.GetRPMCombustionEngineAGX() ? crpms : dumperDriveTrain.GetRPMCombustionEngineAGX();

            return crpms;

            #endregion
        }
    }

    #endregion
}
