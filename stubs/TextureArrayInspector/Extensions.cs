// Stand-in for TextureArrayInspector's extensions (TextureArrayInspector.Extensions): the Vector3 extension
// the project calls.
using UnityEngine;

namespace TextureArrayInspector
{
    public static class Extensions
    {
        // Euler angles in degrees, as Unity takes them, turned into a rotation.
        public static Quaternion EulerToQuat(this Vector3 euler)
        {
            return Quaternion.Euler(euler);
        }
    }
}
