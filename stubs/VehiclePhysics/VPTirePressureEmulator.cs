// Stand-in for Vehicle Physics Pro (VehiclePhysics.VPTirePressureEmulator): keeps the tire pressure ratio as set.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPTirePressureEmulator : MonoBehaviour
    {
        public float pressureRatio = 1f;
    }
}
