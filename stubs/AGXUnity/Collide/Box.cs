// Stand-in for AGX Dynamics for Unity (AGXUnity.Collide.Box): a box of half extents around its
// transform's position (axis-aligned); a component's boxes are the boxes on and below it.
using UnityEngine;

namespace AGXUnity.Collide
{
    public class Box : Shape
    {
        public Vector3 HalfExtents { get; set; } = new Vector3(0.5f, 0.5f, 0.5f);

        /// <summary>
        /// Unlike AGX, the box here ignores its transform's rotation.
        /// </summary>
        internal Bounds Bounds => new Bounds(transform.position, 2f * HalfExtents);

        internal float Volume => 8f * HalfExtents.x * HalfExtents.y * HalfExtents.z;

        internal static bool Contains(Component owner, Vector3 point)
        {
            return owner && System.Array.Exists(owner.GetComponentsInChildren<Box>(), box => box.Bounds.Contains(point));
        }

        internal static bool Overlap(Component a, Component b)
        {
            if (!a || !b)
                return false;
            foreach (Box boxA in a.GetComponentsInChildren<Box>())
                foreach (Box boxB in b.GetComponentsInChildren<Box>())
                    if (boxA.Bounds.Intersects(boxB.Bounds))
                        return true;
            return false;
        }
    }
}
