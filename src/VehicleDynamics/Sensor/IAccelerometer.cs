using System;
using UnityEngine;

namespace VehicleDynamics.Sensor
{
    public interface IAccelerometer
    {
        Vector3 Acceleration { get; }

        float CollisionAccelerationAverage { get; }

        event Action<float> OnHighAcceleration;
    }
}
