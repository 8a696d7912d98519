/*
 * The test is strict and each axis is filtered alone: with a threshold of 0.1, (0.05, -0.2, 0.1)
 * becomes (0, -0.2, 0.1).
 */
using UnityEngine;

namespace VehicleDynamics.Sensor
{
    // Zeroes the components whose size is under the threshold.
    public static class DeadbandFilter
    {
        public static Vector3 Filter(Vector3 value, float threshold)
        {
            return new Vector3(Filter(value.x, threshold), Filter(value.y, threshold), Filter(value.z, threshold));
        }

        private static float Filter(float value, float threshold)
        {
            return Mathf.Abs(value) < threshold ? 0f : value;
        }
    }
}
