using System;
using AGXUnity;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The dumper's front and rear suspension: each is compressed by its share of the load (0..1).
    /// </summary>
    [Serializable]
    public class DumperSuspensionController
    {
        public Constraint frontSuspension;
        public Constraint rearSuspension;
        public float maxCompression = 0.15f;

        public void SetSuspensions(float front, float back)
        {
            SetCompression(frontSuspension, front);
            SetCompression(rearSuspension, back);
        }

        private void SetCompression(Constraint suspension, float share)
        {
            suspension.GetController<LockController>().Position = -Mathf.Clamp01(share) * maxCompression;
        }
    }
}
