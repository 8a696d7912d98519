using agxDriveTrain;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    /// <summary>
    /// Special gearbox for the machines with a XE
    /// </summary>
    public class XEGearBox : BaseVehicleComponent, IXEGearbox
    {
        public enum LeverGears
        {
            R = 0, // index value
            N = 1, // index value
            F = 2
        }

        [HideInInspector] public Gear gear;

        [HideInInspector] 
        public DryClutch clutch;
        [SerializeField] protected float[] fGearRatios;

        [SerializeField] protected float[] rGearRatios;

        private float progressiveGearIncrease = .1f;

        /// <summary>
        /// Step applied once per frame, not scaled by time, e.g. ratio 1 → 3 at 0.5 takes 4 frames.
        /// </summary>
        [SerializeField] [Range(0, 1)] private float gearRInc = .5f;

        /// <summary>
        /// Fractional gear in 0..numOfGears-1; the fractional part blends two adjacent ratios.
        /// </summary>
        [HideInInspector] public float currentGear;
        [HideInInspector] public float currentGearRatio;
        [HideInInspector] public float desiredGearRatio;

        [HideInInspector] public LeverGears leverGear;

        private int numOfGears;

        public bool IsBlocked => false;
        public int ForwardGearCount => 0;

        public int ReverseGearCount => 0;

        public int PreselectedGear => 0;

        /// <summary>
        /// Reported 1-based, e.g. currentGear 0 → 1, 1.5 → 2.5.
        /// </summary>
        public float XEGear => currentGear + 1;

        #region Initialization

        public virtual void Initialize()
        {
            // The gear range comes from the forward ratios only, so in R the gear can exceed the
            // reverse ratios; GetDesiredGearRatio then falls back to the last reverse ratio.
            numOfGears = fGearRatios.Length;
            InitializeGear();
            InitializeClutch();
            // Must run after InitializeClutch, because SetNMode uses the clutch.
            SetNMode();

            print("Excavator gearbox intialized");
        }

        private void InitializeGear()
        {
            gear = new Gear();
        }

        private void InitializeClutch()
        {
            clutch = new DryClutch();

            // The clutch starts disengaged, which matches the N lever set right after.
            clutch.setEngage(false);
            clutch.setTorqueCapacity(10000000000);
            clutch.setTimeConstant(1);
            clutch.setAutoLock(true);
            clutch.setLock(true);
        }

        #endregion

        private void Update()
        {
            // Se calcula/actualiza la relacion de marchas actual a partir de la marcha virtual actual
            if (leverGear != LeverGears.N)
            {
                // In N, the AGX gear is not updated and keeps the last ratio it was given.
                desiredGearRatio = GetDesiredGearRatio();
                UpdateGearRatio(desiredGearRatio); // incremental ...
                gear.setGearRatio(currentGearRatio);
            }
            else
            {
                desiredGearRatio = currentGearRatio = currentGear = 0;
            }
        }

        private void UpdateGearRatio(float desiredGR)
        {
            // solo actua para llegar a la "currentGearRatio"
            if (currentGearRatio < desiredGR)
            {
                // The clamp stops at the target, e.g. 1 → 1.3 with step 0.5 lands on 1.3, not 1.5.
                currentGearRatio = Mathf.Clamp(currentGearRatio + gearRInc, currentGearRatio, desiredGR);
            }
            else if (currentGearRatio > desiredGR)
            {
                currentGearRatio = Mathf.Clamp(currentGearRatio - gearRInc, desiredGR, currentGearRatio);
            }
        }

        private float GetDesiredGearRatio()
        {
            // For example, currentGear 1.3 uses index 1 and fraction 0.3, between ratios [1] and
            // [2].
            int index = Mathf.FloorToInt(currentGear);

            if (leverGear == LeverGears.F)
            {
                // At the top gear the fraction is ignored and the last ratio is used.
                if (index < numOfGears - 1)
                    return MathUtils.Scale((currentGear % 1f), 0, 1, fGearRatios[index], fGearRatios[index + 1]);
                else
                    return fGearRatios[numOfGears - 1];
            }
            else if (leverGear == LeverGears.R)
            {
                if (index < rGearRatios.Length - 1)
                    return MathUtils.Scale((currentGear % 1f), 0, 1, rGearRatios[index], rGearRatios[index + 1]);
                else
                    return rGearRatios[rGearRatios.Length - 1];
            }

            return 0;
        }

        public void GearUp()
        {
            // Whole-gear step; with 3 forward ratios the result stays within 0..2.
            currentGear = currentGear += 1.0f;
            currentGear = Mathf.Clamp(currentGear, 0, numOfGears - 1);
        }

        public void GearDown()
        {
            currentGear = currentGear -= 1.0f;
            currentGear = Mathf.Clamp(currentGear, 0, numOfGears - 1);
        }

        public void ProgressiveGearUp()
        {
            // 0.1 of a gear per call, so 10 calls move one full gear.
            currentGear += progressiveGearIncrease;
            currentGear = Mathf.Clamp(currentGear, 0, numOfGears - 1);
        }

        public void ProgressiveGearDown()
        {
            currentGear -= progressiveGearIncrease;
            currentGear = Mathf.Clamp(currentGear, 0, numOfGears - 1);
        }

        /// <summary>
        /// The ratio jumps straight to the first reverse ratio with no ramp, and the gear restarts
        /// at 0.
        /// </summary>
        public void SetRMode()
        {
            ClutchReleased();
            currentGear = 0;
            currentGearRatio = desiredGearRatio = rGearRatios[0];
            leverGear = LeverGears.R;
        }

        public void SetNMode()
        {
            ClutchPressed();
            currentGear = 0;
            currentGearRatio = desiredGearRatio = 0;
            leverGear = LeverGears.N;
        }

        /// <summary>
        /// Same as R: the ratio jumps straight to the first forward ratio and the gear restarts at
        /// 0.
        /// </summary>
        public void SetFMode()
        {
            ClutchReleased();
            currentGear = 0;
            currentGearRatio = desiredGearRatio = fGearRatios[0];
            leverGear = LeverGears.F;
        }

        public void ClutchPressed()
        {
            clutch.setEngage(false);
        }

        public void ClutchReleased()
        {
            clutch.setEngage(true);
        }

        public void ClutchFraction(float fraction)
        {
            clutch.setFraction(fraction);
        }

        #region Interface IGearbox


        /// <summary>
        /// Returns false if the current gearbox is automatic (manual otherwise).
        /// </summary>
        public bool IsManual() => false;

        /// <summary>
        /// Returns false if the current gearbox is manual (automatic otherwise).
        /// </summary>
        public bool IsAutomatic() => true;

        /// <summary>
        /// Returns the current gear (gear < 0 to reverse gears, gear == 0 for neutral gear, gear > 0 to forward gears).
        /// </summary>
        public int Gear() => leverGear == LeverGears.N ? 0 : (leverGear == LeverGears.R ? -1 : 1) * ((int)currentGear + 1);

        /// <summary>
        /// Returns true if the gearbox is running some ongoing gear shifting.
        /// </summary>
        public bool IsShifting() => false;

        /// <summary>
        /// The type of this gearbox.
        /// </summary>
        public GearboxType Type() => GearboxType.Automatic;

        /// <summary>
        /// Automatic gearbox modes, if the current type is "GearboxType.Manual", return the mode as "GearboxAutomaticGear.N"
        /// </summary>
        public GearboxAutomaticGear GetAutomaticMode()
        {
            // Any lever value outside R, N and F reports N; F reports as D.
            var gearMode = GearboxAutomaticGear.N;

            switch (leverGear)
            {
                case LeverGears.R:
                    gearMode = GearboxAutomaticGear.R;
                    break;
                case LeverGears.N:
                    gearMode = GearboxAutomaticGear.N;
                    break;
                case LeverGears.F:
                    gearMode = GearboxAutomaticGear.D;
                    break;
            }

            return gearMode;
        }

        /// <summary>
        /// Sets a new gear for the manual mode ("If 'gear' == 0" use the auto comfort mode as default, for sports vehicles it could ignore the mode). The gear could be limited by other systems and the return value inform if the gear has changed to the new one.
        /// </summary>
        public bool SetManualGear(int gear) => false;

        /// <summary>
        /// Shifts the gear in the manual mode up (-1) o down (+1).
        /// </summary>
        public void ShiftManualGear(int shift)
        {
        }

        /// <summary>
        /// Sets a new gear for the automatic mode related to the comfort (0), economy (1), sport (2), advanced (3), others?...
        /// </summary>
        /// <param name="mode"></param>
        public void SetAutomaticMode(int mode)
        {
        }

        /// <summary>
        /// Shifts the gear in the automatic related to the comfort mode up (-1) o down (+1), it will depends on the internal architecture the automatic logic chosen.
        /// </summary>
        /// <param name="shift"></param>
        public void ShiftAutomaticMode(int shift)
        {
        }

        public void ShiftSecuencialGear(int shift)
        {
        }


        public void SetHandBrakeParking(int mode)
        {
        }

        public void SetBlocked(bool isBlocked)
        {
        }

        /// <summary>
        /// Returns true if temporal mode is on
        /// </summary>
        public bool IsTemporalMode
        {
            get { return false; }
        }

        #region legacy

        public void SetAutoManualButton()
        {
        }

        #endregion


        public bool AutomaticGearUpRequiresThrottle { get; set; }

        #endregion
    }
}
