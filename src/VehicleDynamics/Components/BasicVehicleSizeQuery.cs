/*
 * Size query that measures nothing: every property keeps its default zero value and GetCenter
 * returns the origin. GetWorldCorners returns the four unit directions forward, back, left and
 * right, in a new array per call.
 */
using UnityEngine;

namespace VehicleDynamics.Components
{
    public class BasicVehicleSizeQuery : IVehicleSizeQuery
    {
        public Vector3 Size { get; }
        public Vector3 LocalCenter { get; }
        public Vector3 LocalFrontPosition { get; }
        public Vector3 LocalBackPosition { get; }
        public float Width { get; }
        public float Length { get; }
        public float Height { get; }
        public Bounds Bounds { get; }

        public Vector3 GetCenter()
        {
            return Vector3.zero;
        }

        public Vector3[] GetWorldCorners()
        {
            return new[]
            {
                Vector3.forward,
                Vector3.back,
                Vector3.left,
                Vector3.right,
            };
        }
    }
}
