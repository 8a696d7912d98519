/*
 * Accumulates distance travelled by integrating the absolute speed from
 * Utils.SpeedInMeterPerSecond over each frame's deltaTime. It reports meters, kilometers and a
 * recorder value offset by a random starting figure.
 */
using System;
using UnityEngine;

namespace VehicleDynamics.Sensor
{
    [Serializable]
    public class Odometer : ISensor, IVehiclePhysicsReliant
    {

        VehiclePhysics.VehicleBase vehicle;

        [HideInInspector]
        public float meters;
        [HideInInspector]
        public float kilometers;
        [HideInInspector]
        public float distanceRecorder;
        private float distanceAtStart;

        /*
            method to set the vehicle
            associated with the sensor
        */
        public void SetVehiclePhysics(VehiclePhysics.VehicleBase vehiclebase)
        {
            meters = 0;
            // Random starting figure between 10000 and 300000, added to kilometers; it is redrawn
            // each time a vehicle is set, and meters restarts at 0.
            distanceAtStart = UnityEngine.Random.Range(10000.0f, 300000.0f);
            vehicle = vehiclebase;
        }

        /*
            method to sample the sensor
        */
        public void Sample()
        {
            // Example: a speed of 10 over a deltaTime of 0.02 adds 0.2 meters; reversing also adds
            // distance because the absolute value is used.
            meters += Mathf.Abs(Utils.SpeedInMeterPerSecond(vehicle)) * Time.deltaTime;
            kilometers = meters / 1000;
            distanceRecorder = distanceAtStart + kilometers;
        }
    }
}
