// Stand-in for Leap Motion's Unity helpers (Leap.Unity.Utils): the Transform extensions the project calls.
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

        // Makes other a child of the transform, at its origin and with its rotation.
        public static void AddChildAndResetItsLocalPositionAndRotation(this Transform transform, Transform other)
        {
            other.SetParent(transform, false);
            other.localPosition = Vector3.zero;
            other.localRotation = Quaternion.identity;
        }
    }
}
