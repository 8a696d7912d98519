using AGXUnity;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // A lift truck's sensors, read from its constraints: the lifter's prismatic and the hinges of the steering wheel
    // and of a motion wheel (angles in degrees).
    public class LiftAGXSensorController : BaseVehicleComponent, ILiftAGXSensorController
    {
        public Constraint lifter;

        public Constraint steeringWheel;

        public Constraint motionWheel;

        public int wheelMode;

        public float LifterTotalDisplacement()
        {
            return lifter.GetCurrentAngle();
        }

        public float WheelTotalEuler()
        {
            return steeringWheel.GetCurrentAngle() * Mathf.Rad2Deg;
        }

        public float MotionWheelCurrentAngle()
        {
            return motionWheel.GetCurrentAngle() * Mathf.Rad2Deg;
        }

        public int FLWheelMode()
        {
            return wheelMode;
        }
    }
}
