/*
 * Flags braking while moving: the flag is true when the absolute vehicle speed is above 1 and
 * brake input is above 0.1, and it is recomputed on every sample.
 */
using System;
using UnityEngine;

namespace VehicleDynamics.Sensor
{
    [Serializable]
    public class BrakeInMovement : IVehicleReliant, ISensor
    {
        VehiclePhysics.VehicleBase vehicle;
        public bool brakeInMov;
        public void SetVehicle(Vehicle vehicle)
        {
            brakeInMov = false;
            this.vehicle = vehicle.VehicleBase;
        }
        public void Sample()
        {
            if ( Mathf.Abs(vehicle.speed) > 1.0f && vehicle.data.Get( VehiclePhysics.Channel.Input, (int)VehiclePhysics.InputData.Brake ) > 0.1f )
            {
                brakeInMov = true;
            }
            else
                brakeInMov = false;

        }
    }
}
