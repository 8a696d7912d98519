/*
 * Steers a dumper by writing one target angle to a lock controller on each front wheel's angle
 * constraint. Init must run first: it fetches the controllers and turns MaxTurnDegrees into
 * radians. OnUpdate then maps NormalizedSteer onto that limit whenever Effectiveness is exactly 1.
 * ToString reports the command and both wheel positions through one reused StringBuilder.
 */
using System.Text;
using AGXUnity;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public class DumperSteerAGX : BaseVehicleComponent, ISteer
    {
        public float NormalizedSteer { get; set; }
        private StringBuilder _sb = new StringBuilder();
        public float Effectiveness { get; set; }

        public float MaxTurnDegrees = 40f;

        [SerializeField]
        private Constraint consAngleLeftWheel;

        [SerializeField]
        private Constraint consAngleRightWheel;

        private LockController _leftWheelLockController;

        private LockController _rightWheelLockController;

        private float maxRad = 1f;

        public override void Init()
        {
            // Takes the second LockController on each constraint, so each one needs at least two;
            // the first is not used here.
            _leftWheelLockController = consAngleLeftWheel.GetComponents<LockController>()[1];
            _rightWheelLockController = consAngleRightWheel.GetComponents<LockController>()[1];

            _leftWheelLockController.GetInitialized<LockController>();
            _rightWheelLockController.GetInitialized<LockController>();

            // With the default 40 degrees, maxRad is about 0.698, the largest lock position either
            // wheel gets.
            maxRad = (float) agx.agxSWIG.degreesToRadians(MaxTurnDegrees);
            Effectiveness = 1f;
        }

        public override void OnUpdate()
        {
            // This is an exact comparison: any other Effectiveness, such as 0.99, leaves the
            // wheels at their last positions.
            if (Effectiveness == 1f)
            {
                SetSteer();
            }
        }

        private void SetSteer()
        {
            // Both wheels get the same position. For example, NormalizedSteer -0.5 with 40 degrees
            // gives -0.349 rad for each.
            _leftWheelLockController.Position = NormalizedSteer * maxRad;
            _rightWheelLockController.Position = NormalizedSteer * maxRad;
        }

        public override string ToString()
        {
            _sb.Clear();
            _sb.Append("-- Steer Info ---\n");
            _sb.Append(string.Format("Normalized Steer: {0:F3}\n", NormalizedSteer));
            _sb.Append(string.Format("Effectiveness Steer: {0:F3}\n", Effectiveness));
            _sb.Append(string.Format("Left Wheel  -> Position [{0:F3}]\n", _leftWheelLockController.Position));
            _sb.Append(string.Format("Right Wheel -> Position [{0:F3}]\n", _rightWheelLockController.Position));
            return _sb.ToString();
        }
    }
}
