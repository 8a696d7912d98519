/*
 * Derives the vehicle's acceleration from the change in rigidbody velocity between samples and
 * expresses it in the vehicle's local frame. Readings above the threshold count as collisions:
 * each one updates a running average and raises OnHighAcceleration. Every sample also produces a
 * platform vector clamped to ±1 g, optionally smoothed and deadbanded. SetVehiclePhysics must run
 * before Sample, because it supplies the rigidbody and the transform.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    [Serializable]
    public class Accelerometer : ISensor, IVehiclePhysicsReliant, IAccelerometer
    {

        Rigidbody rb;
        Vector3 lastVelocity = Vector3.zero;
        [HideInInspector] public Vector3 accelerationNormalized = Vector3.zero;
        [HideInInspector] public Vector3 localAcceleration = Vector3.zero;
        [HideInInspector] public Vector3 localAccelerationForPlatform = Vector3.zero;

        public Vector3Smoothing noiseFilter;
        public float deadzoneThreshold;
        public bool doFilterNoise = true;
        /// <summary>
        /// Defaults to 2 g, that is 19.614.
        /// </summary>
        public float highAccelerationThreshold = 2f * G_1;

        const float G_1 = 9.807f;
        Vector3 noiseFilteredAcceleration = Vector3.zero;
        private VehicleBase _vehicleBase;
        private float _collisionAccelerationSum;
        private int _collisionCount;

        public event Action<float> OnHighAcceleration;
        public Vector3 Acceleration => localAcceleration;
        public float CollisionAccelerationAverage { get; private set; }

        #region Ispection
        private Vector3 _localAccelerationNormalized;
        public Vector3 LocalAccelerationNormalized { get => _localAccelerationNormalized; }
        #endregion

        public void Sample()
        {
            // The collision check runs on the raw acceleration, before any noise filtering.
            SampleAcceleration();
            CheckHighAcceleration();
            if (doFilterNoise)
            {
                FilterNoise();
                NormalizeForPlatform(noiseFilteredAcceleration);
            }
            else
                NormalizeForPlatform(localAcceleration);

            _localAccelerationNormalized = Normalize(localAcceleration);

            // Vector3 is a value type, so this copies the current platform vector.
            localAccelerationForPlatform = accelerationNormalized;
        }

        void SampleAcceleration()
        {
            Vector3 newVelocity = rb.velocity;
            // lastVelocity starts at zero, so the first sample divides the whole current velocity
            // by deltaTime.
            localAcceleration = (newVelocity - lastVelocity) / Time.deltaTime;
            localAcceleration = _vehicleBase.transform.InverseTransformDirection( localAcceleration );               
            lastVelocity = newVelocity;
        }

        // Accelerations over the threshold count as collisions.
        void CheckHighAcceleration()
        {
            // Running average example: peaks of 25 then 30 give sums of 25 and 55 over counts of 1
            // and 2, so averages of 25 and then 27.5. A magnitude exactly at the threshold is not
            // counted.
            float magnitude = localAcceleration.magnitude;
            if (magnitude <= highAccelerationThreshold)
                return;
            _collisionAccelerationSum += magnitude;
            CollisionAccelerationAverage = _collisionAccelerationSum / ++_collisionCount;
            OnHighAcceleration?.Invoke(magnitude);
        }

        void FilterNoise()
        {
            noiseFilteredAcceleration = noiseFilter.Smooth(localAcceleration);
            noiseFilteredAcceleration = DeadbandFilter.Filter(noiseFilteredAcceleration, deadzoneThreshold);
        }

        Vector3 Normalize(Vector3 acc)
        {
            return acc / G_1;
        }

        void NormalizeForPlatform(Vector3 acc)
        {
            accelerationNormalized.x = NormalizeValueForPlatform(acc.x, G_1);
            accelerationNormalized.y = NormalizeValueForPlatform(acc.y, G_1);
            accelerationNormalized.z = NormalizeValueForPlatform(acc.z, G_1);
        }

        float NormalizeValueForPlatform(float value, float gravity)
        {
            // Clamps to ±G_1 and then divides, so 14.7 becomes 1.0 and -4.9 becomes about -0.5.
            return Mathf.Clamp(value, -gravity, gravity) / gravity;
        }

        /*
        method to set the vehicle
        associated with the sensor
        */
        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            _vehicleBase = vehiclebase;
            rb = vehiclebase.cachedRigidbody;
            // Initialises the smoothing filter that FilterNoise uses.
            noiseFilter.Init();
        }
    }
}
