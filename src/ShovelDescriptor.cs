/*
 * Marks a vehicle with its deformable terrain shovel, at most one per GameObject.
 */
using AGXUnity.Model;
using UnityEngine;

[DisallowMultipleComponent]
public class ShovelDescriptor : BaseVehicleDescriptor
{
    public DeformableTerrainShovel shovel;
}
