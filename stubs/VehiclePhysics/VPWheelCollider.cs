// Stand-in for Vehicle Physics Pro (VehiclePhysics.VPWheelCollider): the component of a wheel; nothing more.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPWheelCollider : MonoBehaviour
    {
    }
}
