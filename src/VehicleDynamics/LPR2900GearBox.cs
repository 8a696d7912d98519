/*
 * Adds a gear lever to the low-profile gearbox. The SECOND, THIRD and FOURTH positions set that
 * gear directly. MANUAL lets Update shift by itself between FIRST and a desired gear by comparing
 * rpmsReference with per-gear top and bottom thresholds. Every gear change goes through
 * SetCurrentGear, which opens the clutch, sets the AGX gear at index gear + 1 and closes the
 * clutch again. Initialize calls the base first, so the AGX objects exist before the lever and
 * desired gear are applied.
 */
using agx;
using agxDriveTrain;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class LPR2900GearBox : LowProfileGearBox
    {
        /// <summary>
        /// The numeric values match Gears, so the cast in LeverGearChanged picks the gear with the
        /// same number, for example THIRD becomes Gears.THIRD.
        /// </summary>
        public enum LeverGears
        {
            MANUAL = 0,
            SECOND = 2,
            THIRD = 3,
            FOURTH = 4
        }

        #region Interface

        public override void Initialize()
        {
            base.Initialize();
            // currentGear starts as NEUTRAL (0), so selecting MANUAL here moves it to FIRST.
            LeverGearChanged(LeverGears.MANUAL);
            DesiredGearChanged(Gears.THIRD);
        }

        #endregion

        #region Actions

        // Called from script interactions
        public void LeverGearChanged(LeverGears leverGear)
        {
            currentGearLeverGear = leverGear;
            switch (currentGearLeverGear)
            {
                case LeverGears.THIRD:
                case LeverGears.FOURTH:
                case LeverGears.SECOND:
                    // auto mode
                    SetCurrentGear((Gears) currentGearLeverGear);
                    break;
                default:
                    // on manual mode, if the gear is neutral, it changes to 1st
                    // if the gear is reverse, keep the actual one
                    if (currentGear == Gears.NEUTRAL)
                    {
                        SetCurrentGear(Gears.FIRST);
                    }

                    break;
            }
        }

        // Called from script interactions
        private void DesiredGearChanged(Gears desireGear)
        {
            // Logs the previous field value next to the new request. When called from
            // DesiredGearUp or DesiredGearDown, the field has already been changed by ++ or --.
            print("desired " + desireGear + " currentDesiredGear " + currentDesiredGear);
            currentDesiredGear = desireGear;
        }

        public void DesiredGearUp()
        {
            // Keeps the desired gear between FIRST and THIRD. Each call moves it by at most one
            // step.
            if (currentDesiredGear < Gears.THIRD)
            {
                DesiredGearChanged(++currentDesiredGear);
            }
        }

        public void DesiredGearDown()
        {
            if (currentDesiredGear > Gears.FIRST)
            {
                DesiredGearChanged(--currentDesiredGear);
            }
        }

        public void AutoGearUp()
        {
            // Automatic shifting stays between FIRST and THIRD. A gear of FOURTH set through the
            // lever is not raised any further.
            if (currentGear < Gears.THIRD)
            {
                currentGear = currentGear + 1;
                SetCurrentGear(currentGear);
            }
        }

        public void AutoGearDown()
        {
            // Neutral and reverse are below FIRST, so nothing here shifts into them.
            if (currentGear > Gears.FIRST)
            {
                currentGear = currentGear - 1;
                SetCurrentGear(currentGear);
            }
        }

        #endregion

        #region Update, by now we will do the whole gearbox logic here

        private void Update()
        {
            UpdateInfo();
            // Only MANUAL runs the rpm-based shifting. The other lever positions hold the gear
            // they set.
            if (currentGearLeverGear == LeverGears.MANUAL)
            {
                UpdateGearToDesiredGear();
            }
        }

        /// <summary>
        /// Hysteresis flags. After a shift in one direction, that direction stays locked until
        /// rpmsReference passes back over the new gear's threshold.
        /// </summary>
        private bool allowAutoGearUp = true;
        private bool allowAutoGearDown = false;

        private void UpdateGearToDesiredGear()
        {
            // Neutral and reverse gears skip all automatic shifting.
            if (currentGear >= Gears.FIRST)
            {
                // Only allow gear up the gear
                if (allowAutoGearUp == true)
                {
                    if (currentGear < currentDesiredGear)
                    {
                        // the RPM of the wheels complains
                        if (rmpsReference > rpmsTopRatios[(int) currentGear])
                        {
                            AutoGearUp();

                            // Avoid to go to Botton again and auto gear down
                            allowAutoGearUp = false;
                        }
                    }
                }


                // Only allow gear down if the gear its not 1
                if (allowAutoGearDown == true)
                {
                    if (currentGear > currentDesiredGear)
                    {
                        // the RPM of the wheels complains
                        if (rmpsReference < rpmsBottonRatios[(int) currentGear])
                        {
                            AutoGearDown();

                            // Avoid to go to Top again and auto gear down
                            allowAutoGearDown = false;
                        }
                    }
                }

                // Re-arms upshifting once rpm falls below the top threshold of the gear now
                // engaged.
                if (rmpsReference < rpmsTopRatios[(int) currentGear])
                {
                    allowAutoGearUp = true;
                }

                // Re-arms downshifting once rpm rises above the bottom threshold of the current
                // gear.
                if (rmpsReference > rpmsBottonRatios[(int) currentGear])
                {
                    allowAutoGearDown = true;
                }
            }
        }

        #endregion

        #region UI info

        [SerializeField] private Text textCurrentGear;
        [SerializeField] private Text textDesireGear;
        [SerializeField] private Text textLeverGear;

        private void UpdateInfo()
        {
            // Only textCurrentGear is tested. The other two labels are written whenever it is
            // assigned.
            if (textCurrentGear != null)
            {
                textCurrentGear.text = "Current gear: " + currentGear;
                textDesireGear.text = "Desire gear: " + currentDesiredGear;
                textLeverGear.text = "Lever gear: " + currentGearLeverGear;
            }
        }

        #endregion

        #region Actions

        private void SetCurrentGear(Gears gear)
        {
            currentGear = gear;

            ClucthPressed();
            // Example: FIRST_REVERSE (-1) becomes AGX index 0, NEUTRAL becomes 1 and THIRD becomes
            // 4.
            AGXgearBox.setGear((int) currentGear + 1); // 1 is neutral gear
            ClucthReleased();
        }

        #endregion

        #region Memory

        /// <summary>
        /// Starts in MANUAL, so rpm-based shifting is active from the first Update.
        /// </summary>
        [HideInInspector] public LeverGears currentGearLeverGear = LeverGears.MANUAL;

        [HideInInspector] public Gears currentDesiredGear;

        #endregion
    }
}
