/*
 * Keeps a shape's native AGX geometry in step with changes to its Unity transform, checking once
 * per frame in LateUpdate. When a parent rigid body exists, it also refreshes that body's mass
 * properties.
 */
using AGXUnity;
using AGXUnity.Collide;
using AGXUnity.Utils;
using UnityEngine;
using Extensions = AGXUnity.Utils.Extensions;

/// <summary>
/// A class to syncronize a collider transform changes with its native geometry
/// </summary>
[RequireComponent(typeof(Shape))]
public class CollideTransformSyncAGX : MonoBehaviour
{
    #region Private Variables
    private Shape collide;
    private RigidBody rb;
    #endregion

    #region MonoBehaviour Callbacks
    private void Awake()
    {
        collide = GetComponent<Shape>();
        rb = GetComponentInParent<RigidBody>();
    }

    private void LateUpdate()
    {
        // Clearing the flag after syncing means the next sync waits for another transform change.
        if (transform.hasChanged)
        {
            SyncNative();
            transform.hasChanged = false;
        }
    }

    #endregion

    #region Private Methods
    private void SyncNative()
    {
        // The local pose is converted to AGX's handedness before it is set on the native geometry.
        collide.NativeGeometry.setLocalTransform(new agx.AffineMatrix4x4(
            collide.transform.localRotation.ToHandedQuat(),
            collide.transform.localPosition.ToHandedVec3()));

        if (rb != null)
        {
            // Moving a geometry changes the body's mass distribution, so the native body updates
            // it and the component's calculated defaults are refreshed from it.
            rb.Native.updateMassProperties(0b111);
            rb.MassProperties.SetDefaultCalculated(rb.Native);
        }
    }

    #endregion
}
