// Stand-in for Edy's common tools (EdyCommonTools.MathUtility): the maths helpers the project calls.
using UnityEngine;

namespace EdyCommonTools
{
    public static class MathUtility
    {
        public static float FastAbs(float x)
        {
            return x < 0f ? -x : x;
        }

        // The point of the plane (through planeOffset, perpendicular to planeNormal) nearest to point.
        public static Vector3 ClosestPointOnPlane(Vector3 planeOffset, Vector3 planeNormal, Vector3 point)
        {
            Vector3 normal = planeNormal.normalized;
            return point - Vector3.Dot(point - planeOffset, normal) * normal;
        }
    }
}
