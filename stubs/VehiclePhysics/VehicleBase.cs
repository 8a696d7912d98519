// Stand-in for Vehicle Physics Pro (VehiclePhysics.VehicleBase): a vehicle's state as set (speed, data bus,
// wheel states); no physics. Wheels are listed axle by axle, left then right.
using UnityEngine;

namespace VehiclePhysics
{
    public abstract class VehicleBase : MonoBehaviour
    {
        public enum WheelPos
        {
            Default,
            Right
        }

        private const int WheelsPerAxle = 2;

        public float speed { get; set; }

        public DataBus data { get; } = new DataBus();

        public WheelState[] wheelState { get; set; } = new WheelState[0];

        public Rigidbody cachedRigidbody => GetComponent<Rigidbody>();

        public Transform cachedTransform => transform;

        public int GetAxleCount()
        {
            return (wheelState.Length + WheelsPerAxle - 1) / WheelsPerAxle;
        }

        // The index in wheelState of a wheel of the axle, or -1 where there is no such axle.
        public int GetWheelIndex(int axle, WheelPos position = WheelPos.Default)
        {
            if (axle < 0 || axle >= GetAxleCount())
            {
                return -1;
            }
            int index = axle * WheelsPerAxle + (position == WheelPos.Right ? 1 : 0);
            return index < wheelState.Length ? index : -1;
        }
    }
}
