/*
 * Vehicle component that holds references to a bucket's areas, base and emptying particle
 * generator, with no behaviour of its own.
 */
using AGXUnity;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;

public class BucketAreasManager : BaseVehicleComponent
{
    [SerializeField] public BuckektArea[] bucketAreas;
    [SerializeField] public BucketBase bucketBase;
    [SerializeField] public EmptyingParticleGenerator emptyingParticlesGenerator;
}
