using System;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;

namespace TellaDor.HUD
{
    // Maps values onto a needle's angles and turns its pivot.
    public class NeedleHandler
    {
        public NeedleHandler(float needleVelocity, ITelemetryService telemetryService, ICoroutineService coroutineService)
        {
            NeedleVelocity = needleVelocity;
        }

        public float NeedleVelocity { get; }

        // The value, kept within the needle's scale.
        public float CalculateNeedleValue(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            return Mathf.Clamp(value(), needle.MinValue, needle.MaxValue);
        }

        // The needle's angle for a value of its scale.
        public float CalculateRotation(AbstractHComponentDescriptor.Needle needle, float value)
        {
            return Mathf.Lerp(needle.MinAngle, needle.MaxAngle, Mathf.InverseLerp(needle.MinValue, needle.MaxValue, value));
        }

        // The same angle within (-180, 180].
        public float KeepAngleInBounds(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
            {
                angle -= 360f;
            }
            else if (angle <= -180f)
            {
                angle += 360f;
            }
            return angle;
        }

        public void SetRotation(Transform pivot, float value)
        {
            Vector3 angles = pivot.localEulerAngles;
            pivot.localEulerAngles = new Vector3(angles.x, angles.y, value);
        }
    }
}
