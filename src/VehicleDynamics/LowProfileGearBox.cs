/*
 * Base gearbox for low-profile trucks. It defines the signed Gears numbering, builds an AGX
 * GearBox from gearRatios, and builds a DryClutch that is locked and set to auto lock. It also
 * answers the vehicle gearbox interface queries. No shifting logic lives here: currentGear is only
 * stored and reported, and subclasses change it and call the protected initializers and the clutch
 * methods. rmpsReference and the rpm threshold arrays are not read in this class. Automatic-mode
 * selection is an index into automaticGears, and the blocked flag guards it.
 */
using agx;
using agxDriveTrain;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class LowProfileGearBox : BaseVehicleComponent, IGearboxExtended
    {
        #region Interface

        // Possible actions

        public enum Gears
        {
            /// <summary>
            /// The signed values are used directly as array indices and AGX gear offsets by code
            /// that reads currentGear, so renumbering them changes which ratio each gear selects.
            /// </summary>
            FIFTH_REVERSE = -5,
            FOURTH_REVERSE = -4,
            THIRD_REVERSE = -3,
            SECOND_REVERSE = -2,
            FIRST_REVERSE = -1,

            NEUTRAL = 0,

            FIRST = 1,
            SECOND = 2,
            THIRD = 3,
            FOURTH = 4,
            FIFTH = 5

            //Note: the values are relevant for the computations involving the gear ratios indices.
        }

        #endregion

        #region Memory
        
        [HideInInspector]
        public Gears currentGear;

        public bool isAutomatic;

        /// <summary>
        /// Index into automaticGears. GetAutomaticMode reads the list at this position without
        /// checking the bounds.
        /// </summary>
        [SerializeField] private int automaticGearsIndex;

        [SerializeField] private List<GearboxAutomaticGear> automaticGears;

        [SerializeField] private int m_forwardGearCount;
        [SerializeField] private int m_reverseGearCount;

        private bool _isBlocked;
        public bool IsBlocked => _isBlocked;
        
        #endregion

        #region AGX

        [HideInInspector] public GearBox AGXgearBox = null;
        public int PreselectedGear => 0;

        public float XEGear => 0;

        [HideInInspector] public DryClutch AGXDryClutch = null;

        #region marcha Max Water

        [SerializeField] protected double[] gearRatios;
        /// <summary>
        /// Public rpm value that is not written in this class. A subclass compares it against
        /// rpmsTopRatios and rpmsBottonRatios to decide shifts.
        /// </summary>
        [HideInInspector] public double rmpsReference;

        public int ForwardGearCount { get => m_forwardGearCount; set => m_forwardGearCount = value; }
        public int ReverseGearCount { get => m_reverseGearCount; set => m_reverseGearCount = value; }

        [SerializeField] protected double[] rpmsTopRatios;

        [SerializeField] protected double[] rpmsBottonRatios;

        #endregion

        #region initialization

        public virtual void Initialize()
        {
            InitializeGearBox();
            InitializeClutch();

            print("Truck gearbox intialized");
        }

        protected void InitializeGearBox()
        {
            AGXgearBox = new GearBox();
            AGXgearBox.setGearRatios(InitGearBox());
            // The AGX gear starts at ratio index 1, so gearRatios needs at least two entries.
            AGXgearBox.setGear(1); //  1 is neutral gear
        }

        protected void InitializeClutch()
        {
            AGXDryClutch = new DryClutch();

            // high torque capacity > not slip AE 80 torque is 980
            AGXDryClutch.setTorqueCapacity(10000000000);
            AGXDryClutch.setTimeConstant(1);
            // Unlike the dumper clutch, this clutch uses auto lock and starts locked instead of
            // using manual mode.
            AGXDryClutch.setAutoLock(true);
            AGXDryClutch.setLock(true);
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
        /// Copies gearRatios into the AGX vector in array order. A null array throws at the
        /// foreach.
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

        #endregion

        #region Actions & Queries

        public int Gear()
        {
            // The cast returns the signed enum value: negative for reverse, 0 for neutral.
            return (int)currentGear;
        }

        public GearboxAutomaticGear GetAutomaticMode()
        {
            // An empty automaticGears list makes this throw ArgumentOutOfRangeException.
            return automaticGears[automaticGearsIndex];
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

        public void SetAutomaticMode(int mode)
        {
        }

        public void SetAutomaticMode(GearboxAutomaticGear _mode)
        {
            if (_isBlocked) return;

            // IndexOf gives -1 for a mode that is not in the list, and that result is stored
            // unchanged.
            automaticGearsIndex = automaticGears.IndexOf(_mode);
        }

        public void ShiftSecuencialGear(int shift)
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
            // A blocked gearbox ignores mode shifts.
            if (_isBlocked) return;

            automaticGearsIndex += shift;

            // Avoid  automaticGearsIndex out of ranges
            if (automaticGearsIndex < 0) automaticGearsIndex = 0;
            // Example: with 4 modes, index 1 and a shift of -3, the index becomes -2 and is
            // clamped to 0.
            if (automaticGearsIndex > automaticGears.Count - 1) automaticGearsIndex = automaticGears.Count - 1;
        }

        #region automatic gearbox

        public void ShiftManualGear(int shift)
        {
        }

        public GearboxType Type()
        {
            // The type depends only on the isAutomatic flag and not on the current gear or mode.
            if (!isAutomatic) return GearboxType.Manual;

            return GearboxType.Automatic;
        }

        #endregion

        #region LEGACY

        public void SetAutoManualButton()
        {
        }

        #endregion

        #endregion
    }
}
