/*
 * Makes an AGX rigid body kinematic and drives it each physics step to the target transform's
 * pose.
 */
using AGXUnity;
using AGXUnity.Utils;
using UnityEngine;
using Extensions = AGXUnity.Utils.Extensions;

public class KinematicRBFollowAGX : MonoBehaviour
{
    public Transform Target;

    private RigidBody _rigidBody;

    private void Start()
    {
        _rigidBody = GetComponent<RigidBody>();
        _rigidBody.MotionControl = agx.RigidBody.MotionControl.KINEMATICS;
    }

    private void FixedUpdate()
    {
        // moveTo gives the kinematic body the velocities it needs to reach the target pose within
        // one fixed step.
        _rigidBody.Native.moveTo(Target.position.ToHandedVec3(), Target.rotation.ToHandedQuat(),
            Time.fixedDeltaTime);
    }
}
