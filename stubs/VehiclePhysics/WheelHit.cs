// Stand-in for Vehicle Physics Pro (VehiclePhysics.WheelHit): where a wheel touches the ground.
using UnityEngine;

namespace VehiclePhysics
{
    public struct WheelHit
    {
        public Vector3 point;
    }
}
