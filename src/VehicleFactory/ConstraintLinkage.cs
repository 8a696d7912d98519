using AGXUnity;
using UnityEngine;

namespace VehicleFactory
{
    /// <summary>
    /// The mechanism between a cylinder and the joint it turns (boom, bucket, dump body): each step the follower
    /// is driven to the driver's position times the ratio.
    /// </summary>
    public class ConstraintLinkage : MonoBehaviour
    {
        public Constraint driver;
        public Constraint follower;
        public float ratio = 1f;

        private void FixedUpdate()
        {
            TargetSpeedController motor = follower.GetController<TargetSpeedController>();
            motor.Speed = (driver.GetCurrentAngle() * ratio - follower.GetCurrentAngle()) / Time.fixedDeltaTime;
        }
    }
}
