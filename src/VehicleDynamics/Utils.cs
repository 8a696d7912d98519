using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public static class Utils
    {
        // A value as the integer that OBD-II carries: the value times its factor.
        public static int Float2ODBII(float value, float factor)
        {
            return Mathf.RoundToInt(value * factor);
        }

        public static float SpeedInMeterPerSecond(VehicleBase vehicle)
        {
            return vehicle.speed;
        }
    }
}
