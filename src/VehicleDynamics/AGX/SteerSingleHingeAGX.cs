/*
 * Init fetches the hinge's target speed and range controllers and enables the speed one. Each
 * fixed step turns the clamped steer into a target angle and sets a speed toward it, and
 * GetNormalizedCurrentSteer maps the current angle back onto -1..1. Without a hinge the
 * controllers stay null, so the step does nothing and the reading is 0.
 */
using AGXUnity;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    /// <summary>
    /// Steering on one hinge (articulated machines): the normalized steer (-1..1) is an angle within the hinge's
    /// range, reached through its target speed controller at most at the steer speed each step.
    /// </summary>
    public class SteerSingleHingeAGX : BaseVehicleComponent
    {
        [SerializeField]
        private Constraint _steerHinge;
        [SerializeField]
        private float _steerSpeed = 1f;

        private TargetSpeedController _speedController;
        private RangeController _rangeController;

        public Constraint SteerHinge => _steerHinge;

        public float NormalizedSteer { get; set; }

        public override void Init()
        {
            if (!_steerHinge)
            {
                return;
            }

            _speedController = _steerHinge.GetController<TargetSpeedController>();
            _rangeController = _steerHinge.GetController<RangeController>();
            _speedController.Enable = true;
        }

        public override void OnFixedUpdate()
        {
            if (_speedController == null)
            {
                return;
            }

            float steer = Mathf.Clamp(NormalizedSteer, -1f, 1f);
            // Positive steer scales the range's Max and negative steer its Min: with a range of
            // -0.6..0.5, steer 0.5 gives 0.25 and steer -0.5 gives -0.3.
            float target = steer >= 0 ? steer * _rangeController.Range.Max : -steer * _rangeController.Range.Min;
            float error = target - _steerHinge.GetCurrentAngle();
            // Dividing by the step time asks for the whole error in one step: an error of 0.1 at
            // 0.02 s is 5, which is then clamped to the steer speed.
            _speedController.Speed = Mathf.Clamp(error / Time.fixedDeltaTime, -_steerSpeed, _steerSpeed);
        }

        public float GetNormalizedCurrentSteer()
        {
            if (_rangeController == null)
            {
                return 0f;
            }

            float angle = _steerHinge.GetCurrentAngle();
            return angle >= 0 ? angle / _rangeController.Range.Max : -angle / _rangeController.Range.Min;
        }
    }
}
