// Stand-in for AGX Dynamics for Unity (AGXUnity.Utils.Extensions): conversions between Unity's and AGX's
// handedness (x mirrored), the 32-bit FNV-1a hash of collision group tags, initialised components.
using UnityEngine;

namespace AGXUnity.Utils
{
    public static class Extensions
    {
        public static agx.Vec3 ToHandedVec3(this Vector3 v) => new agx.Vec3(-v.x, v.y, v.z);

        public static Vector3 ToHandedVector3(this agx.Vec3 v) => new Vector3(-(float)v.x(), (float)v.y(), (float)v.z());

        public static agx.Quat ToHandedQuat(this Quaternion q) => new agx.Quat(-q.x, q.y, q.z, -q.w);

        public static uint To32BitFnv1aHash(this string str)
        {
            uint hash = 2166136261;
            foreach (char c in str)
            {
                hash ^= c;
                hash *= 16777619;
            }
            return hash;
        }

        public static T GetInitializedComponent<T>(this GameObject gameObject) where T : ScriptComponent
        {
            T component = gameObject.GetComponent<T>();
            return component ? component.GetInitialized<T>() : null;
        }
    }
}
