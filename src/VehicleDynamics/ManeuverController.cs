using UnityEngine;
using VehiclePhysics;
using VehicleDynamics;

namespace VehicleDynamics
{
    [DisallowMultipleComponent]
    public class ManeuverController : MonoBehaviour, IVehicleReliant, IManeuver
    {
        /**
         * Variables and properties
         */

        [SerializeField]
        private float slope = -5f; // Hardcoded coefficient from real data when test P8 (zero throttle and maneuver set to minimum).

        [SerializeField]
        private float maxForce = 10f;  // Hardcoded from P8. As the truck slows down to zero speed, the maneuver force increases so as to compensate for the rolling resistance force (not actually simulated).

        [SerializeField]
        private float maxSpeed = 1.388889f; // Hardcoded from P8. Force cannot exceed "maxForce" at or above this speed.

        private VehicleBase vehicle;
        
        private IKickstand kickstand;

        [Range(-1, 1)]
        public float input;

        public float Input => input;

        public float RawForce { get; private set; }

        public Vector3 ResultForce { get; private set; }


        /**
         * Methods
         */

        public void FixedUpdate()
        {
            // With the kickstand mounted, no force is applied and both outputs read zero.
            // SetVehicle must have run first.
            if (kickstand.IsMounted)
            {
                RawForce = 0;
                ResultForce = Vector3.zero;
                return;
            }

            // The magnitude only depends on absolute speed; direction comes from the sign of
            // input.
            float speed = Mathf.Abs(vehicle.speed);

            RawForce = GetForce(speed);
            // Applied along the body's local forward axis. SetInput does not clamp, and Range only
            // limits the inspector.
            ResultForce = RawForce * input * Vector3.forward; // New compensation "force/velocity" vector, which holds both magnitude and direction.

            vehicle.cachedRigidbody.AddRelativeForce(ResultForce, ForceMode.Force); // Acceleration (by means of "F=m a") will depend on AGX's physics engine interpretation.
        }


        // Maneuver force model
        //   As long as "input" (throttle input) is kept at zero value, the force applied to the RigidBody is calculated below as "F".
        //   However, test P8 revealed that, as the truck slows down, some extra force must be applied in order to keep it from inversing its direction or rolling dramatically.
        //   She who keeps this control after the truck slows down is the eXcavator Operator (XE). He/she does it by using the transmission gearbox (pressing STOP) and the brake pedal.
        //
        //   So, we should model this force with some kind of controller that allows/limits/denies XE's positive engines torque, and its braking torque as well. But... how? This is some hardcore kind of "gearbox", 
        //   because the XE sitting onto a pile of dirt is NOT the same as a Forklift operator pressing the throttle, for example.
        //  
        public float GetForce(float speed)
        {
            // Straight line through (0, b) and (maxSpeed, 0), clamped to 0..maxForce. With the
            // defaults, b = 5 × 1.388889 ≈ 6.94, so speed 0 → 6.94, speed 0.5 → 4.44, and speed ≥
            // 1.388889 → 0.
            float slope = this.slope;                       // slope --> From (0, b) to (maxSpeed, 0)
            float b = -this.slope * this.maxSpeed; // b = - slope * maxSpeed

            return Mathf.Clamp(slope * speed + b, 0f, this.maxForce);
        }


        public void SetInput(float input)
        {
            this.input = input;
        }

        public void SetVehicle(Vehicle v)
        {
            vehicle = v.VehicleBase;
            kickstand = v.GetInteriorComponent<IKickstand>();
        }
    }
}
