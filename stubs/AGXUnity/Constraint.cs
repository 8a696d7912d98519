// Stand-in for AGX Dynamics for Unity (AGXUnity.Constraint): a one-axis joint whose controllers are
// components on its GameObject; each simulation step an enabled target-speed controller moves its
// angle, kept inside an enabled range controller's range; an enabled lock controller holds it still.
using System;
using UnityEngine;

namespace AGXUnity
{
    public class Constraint : ScriptComponent
    {
        public enum ControllerType
        {
            Primary
        }

        private float _angle;
        private float _speed;

        public float GetCurrentAngle(ControllerType controllerType = ControllerType.Primary) => _angle;

        public float GetCurrentSpeed(ControllerType controllerType = ControllerType.Primary) => _speed;

        public T GetController<T>() where T : ElementaryConstraint => GetComponent<T>();

        internal void Step(float timeStep)
        {
            float angle = _angle;
            TargetSpeedController motor = GetController<TargetSpeedController>();
            // LockController.Position is ignored: the angle stays put, where AGX drives it to
            // Position.
            if (motor && motor.Enable && !Array.Exists(GetComponents<LockController>(), l => l.Enable))
            {
                angle += motor.Speed * timeStep;
                RangeController range = GetController<RangeController>();
                if (range && range.Enable)
                    angle = Mathf.Clamp(angle, range.Range.Min, range.Range.Max);
            }
            _speed = (angle - _angle) / timeStep;
            _angle = angle;
        }
    }
}
