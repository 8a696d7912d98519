/*
 * Publishes an accelerometer's readings to the data bus in multiples of gravity. Inject subscribes
 * to the sensor's high-acceleration event, and its handler stores the latest peak and raises a
 * pending flag. Each Write sends the current acceleration, then the pending peak or 0, then the
 * collision average, and clears the flag, so each peak reaches the bus in one Write only.
 */
using TellaDor.Services;
using TellaDor.Services.Bus;
using System;
using UnityEngine;
using VehicleDynamics.Sensor;

namespace VehicleDynamics.ComponentBasedModel
{
    public class AccelerometerWriter : ComponentWriter<IAccelerometer, AccelerometerWriter>, IBusWriter
    {
        private float _gravityMagnitude;
        private double _lastCollisionAccelerationAverage;
        private bool _hasWrite;
        private float _valueToWrite;



        public AccelerometerWriter()
        {
            _gravityMagnitude = Physics.gravity.magnitude;
        }
        
        protected override void Inject(IDataBusService bus, IAccelerometer component)
        {
            base.Inject(bus, component);
            component.OnHighAcceleration += HandleOnHightAcceleration;
        }

           

        void HandleOnHightAcceleration(float acc)
        {
            _hasWrite = true;
            // When several events arrive between two Writes, only the last peak is kept; for
            // example, 19.6 divided by a gravity of 9.81 stores about 2.0.
            _valueToWrite = acc / _gravityMagnitude;
        }

        public void Write()
        {
            // The magnitude is rounded to two decimals, so 12.3 over 9.81 is sent as 1.25.
            bus.Write(DataBusKey.UserAcceleration, (float)Math.Round(component.Acceleration.magnitude / _gravityMagnitude, 2));
            bus.Write(DataBusKey.CollisionAcceleration, _hasWrite ? _valueToWrite : 0);
            bus.Write(DataBusKey.CollisionAccelerationAverage, (float)Math.Round(component.CollisionAccelerationAverage / _gravityMagnitude,2));
            _hasWrite = false;
        }

        public void Dispose()
        {
            component.OnHighAcceleration -= HandleOnHightAcceleration;
        }
    }
}
