/*
 * Fixed-value vehicle rigid body with no physics behind it: mass and inertia keep their default
 * zero values, both speeds are always 0, forces are ignored, and the class itself raises none of
 * its events.
 */
using System;
using UnityEngine;

namespace VehicleDynamics.Components
{
    public class BasicVehicleRigidbody: IVehicleRigidbody
    {
        public float Mass { get; }

        public Quaternion InertiaTensorRotation { get; }

        public Vector3 IntertiaTensor { get; }

        public float SpeedInMeterPerSecond()
        {
            return 0;
        }

        public float SpeedInKilometersPerHour()
        {
            return 0;
        }

        public void AddRelativeForce(Vector3 forceVector)
        {
            
        }

        public event Action<CollisionData> OnVehicleCollision;
        public event Action<Collider> OnVehicleRawCollision;
        public event Action<Collider> OnVehicleTrigger;
    }
}
