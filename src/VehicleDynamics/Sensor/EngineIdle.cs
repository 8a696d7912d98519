/*
 * On each sample, sorts the vehicle into idling, coasting or neither, so at most one of the two
 * public flags is true. With the engine-working channel not equal to 1, both flags are false. With
 * throttle above 0, both are false. With no throttle, an absolute speed above 1 sets hasIntertia
 * and anything slower sets isIdling.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    [Serializable]
    public class EngineIdle : ISensor, IVehicleReliant
    {
        VehicleBase _vehicleBase;
        IVehicleThrotle throtle;
        public bool isIdling;
        public bool hasIntertia;
        bool checkIt = true;

        public void SetVehicle(Vehicle vehicle)
        {
            // Both references are set here and used on every Sample, so SetVehicle must be called
            // before sampling.
            throtle = vehicle.GetInteriorComponent<IVehicleThrotle>();
            _vehicleBase = vehicle.VehicleBase;
        }

        public void Sample()
        {
            if ( _vehicleBase.data.Get( Channel.Vehicle, (int)VehicleData.EngineWorking ) == 1 )
            {
                int value = throtle.GetThrotle();
                CheckThrotle(value);
            }
            else
            {
                isIdling = false;
                hasIntertia = false;
            }
        }

        private void CheckThrotle(int value)
        {
            // Zero or negative throttle counts as no throttle.
            checkIt = value > 0;
            if (checkIt)
            {
                isIdling = false;
                hasIntertia = false;
            }
            else
            {
                if (Mathf.Abs(_vehicleBase.speed) > 1)
                {
                    isIdling = false;
                    hasIntertia = true;
                }
                else
                {
                    isIdling = true;
                    hasIntertia = false;
                }
            }
        }
    }
}
