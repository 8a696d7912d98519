/*
 * During initialization, puts the sibling deformable terrain's soil particles into a collision
 * group whose id is CollisionGroupTag hashed to 32 bits with FNV-1a.
 */
using AGXUnity;
using AGXUnity.Model;
using AGXUnity.Utils;
using UnityEngine;

[RequireComponent(typeof(DeformableTerrain))]
public class SoilContactGroup : ScriptComponent
{
    public string CollisionGroupTag = null;

    protected override bool Initialize() {
        // A null tag leaves the soil in no added group.
        if (CollisionGroupTag != null) {
            AGXUnity.Model.DeformableTerrain terrain = gameObject.GetInitializedComponent<DeformableTerrain>();
            uint hashGroup = CollisionGroupTag.To32BitFnv1aHash();
            terrain.GetSoilSimulationInterface().addCollisionGroup(hashGroup);
        }
        return true;
    }
}
