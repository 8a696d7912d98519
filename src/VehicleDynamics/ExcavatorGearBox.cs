/*
 * Maps a continuous wheel value from 0 to 1 onto an AGX gear ratio and a reported rpm. Turtle mode
 * uses the upper half of the ratio range and the lower half of the rpm range, and hare mode uses
 * the other halves. Initialize computes both midpoints, selects turtle mode, then creates the gear
 * at wheel value 0. SetGearWheelValue writes to AGXgear, so it needs Initialize to have run first.
 * GetCustomRPMs returns the last computed rpm, or 0 while the engine is off.
 */
using agxDriveTrain;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// Gearbox for the excavator.
    /// </summary>
    public class ExcavatorGearBox : BaseVehicleComponent, IGearboxExcavator
    {
        [HideInInspector] public Gear AGXgear;


        [SerializeField] private ExcavatorDriveTrainWheels excavatorDriveTrain;

        public float minGearRatio;
        public float maxGearRatio;
        private float middleGearRatio;

        [SerializeField] private float minRPMS = 800;
        [SerializeField] private float maxRPMS = 2000;

        private bool isTurtleModeActive;
        private bool isHareModeActive;

        public float gearWheelValue;

        public float gearRatio;

        private float middleRpms;

        [SerializeField] private float currentRPMS;

        #region Initialization

        public virtual void Initialize()
        {
            // Example: with minGearRatio 10 and maxGearRatio 50, middleGearRatio is 30. With the
            // default 800 and 2000 rpm limits, middleRpms is 1400.
            middleGearRatio = minGearRatio + (maxGearRatio - minGearRatio) * 0.5f;
            middleRpms = minRPMS + (maxRPMS - minRPMS) * 0.5f;
            // The mode is chosen before InitializeGear so that its first ratio calculation uses
            // the turtle range.
            ActiveTurtleMode();

            InitializeGear();

            print("Excavator gearbox intialized");
        }


        private void InitializeGear()
        {
            AGXgear = new Gear();

            SetGearWheelValue(0f);
        }

        #endregion

        private float GetCurrenGearRatio(float value)
        {
            gearWheelValue = value;

            // If neither mode flag is set, the result stays minGearRatio and currentRPMS keeps its
            // old value.
            var gearToCalculate = minGearRatio;

            if (isTurtleModeActive)
            {
                // Turtle scales the wheel value from the range 0 to 1 onto maxGearRatio down to
                // middleGearRatio, so wheel value 0 gives the highest ratio. The rpm goes from
                // minRPMS up to middleRpms.
                gearToCalculate =
                    MathUtils.Scale(gearWheelValue, 0, 1, maxGearRatio,
                        middleGearRatio);

                currentRPMS =
                    MathUtils.Scale(gearWheelValue, 0, 1, minRPMS,
                        middleRpms);
            }
            else if (isHareModeActive)
            {
                // Hare continues from the middle ratio down to minGearRatio, and the rpm goes from
                // middleRpms up to maxRPMS.
                gearToCalculate = MathUtils.Scale(gearWheelValue, 0, 1, middleGearRatio,
                    minGearRatio);

                currentRPMS =
                    MathUtils.Scale(gearWheelValue, 0, 1, middleRpms, maxRPMS);
            }


            return gearToCalculate;
        }

        /// <summary>
        /// Switching modes does not recompute the ratio. The new range applies from the next
        /// SetGearWheelValue call.
        /// </summary>
        public void ActiveRabbitMode()
        {
            this.isHareModeActive = true;
            this.isTurtleModeActive = false;
        }

        public void ActiveTurtleMode()
        {
            this.isHareModeActive = false;
            this.isTurtleModeActive = true;
        }

        public bool IsTurtleModeActive()
        {
            return isTurtleModeActive;
        }

        public bool IsRabbitModeActive()
        {
            return isHareModeActive;
        }

        public void SetGearWheelValue(float nValue)
        {
            gearRatio = GetCurrenGearRatio(nValue);
            AGXgear.setGearRatio(gearRatio);
        }

        public float GetCustomRPMs()
        {
            if (!excavatorDriveTrain.IsEngineStarted()) return 0f;

            return currentRPMS;
        }
    }
}
