// Stand-in for Leap Motion's Unity helpers (Leap.Unity.Utils): the Transform extension the project calls.
using UnityEngine;

namespace Leap.Unity
{
    public static class Utils
    {
        // A rotation given in the transform's local space, turned into world space.
        public static Quaternion TransformRotation(this Transform transform, Quaternion rotation)
        {
            return transform.rotation * rotation;
        }
    }
}
