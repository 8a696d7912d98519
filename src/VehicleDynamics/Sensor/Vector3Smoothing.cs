/*
 * Keeps the window in a queue together with its running sum, so each Smooth call adds one value,
 * drops at most one and divides once; Init empties both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics.Sensor
{
    // Moving average of the last samples.
    [Serializable]
    public class Vector3Smoothing
    {
        public int samples = 10;

        private readonly Queue<Vector3> _window = new Queue<Vector3>();
        private Vector3 _sum;

        public void Init()
        {
            _window.Clear();
            _sum = Vector3.zero;
        }

        public Vector3 Smooth(Vector3 value)
        {
            _window.Enqueue(value);
            _sum += value;
            if (_window.Count > samples)
                _sum -= _window.Dequeue();
            // Divides by the current count, so the first call returns its input unchanged.
            return _sum / _window.Count;
        }
    }
}
