/*
 * After every simulation step, removes each terrain soil particle that touches the bucket base's
 * geometry.
 */
using AGXUnity;
using AGXUnity.Collide;
using agx;
using UnityEngine;


public partial class BucketBase : ScriptComponent
{
    private Uuid geometryUUID;
    [SerializeField] private BucketManager bucketManager;

    protected override bool Initialize()
    {
        geometryUUID = GetComponent<Shape>().GetInitialized<Shape>().NativeGeometry.getUuid();
        
        // Runs Post after each step forward until OnDestroy removes it.
        AGXUnity.Simulation.Instance.StepCallbacks.PostStepForward += Post;
        print("BucketBase initialized");
        return true;
    }

    void Post()
    {
        // Does nothing until the manager has a terrain; each particle-geometry contact in the
        // space is checked against this shape's id.
        if (bucketManager.terrain)
        {
            var space = GetSimulation().getSpace();
            var terrainSystem = bucketManager.terrain.Native.getSoilSimulationInterface().getGranularBodySystem();
            foreach (var contact in space.getParticleGeometryContacts())
            {
                if (space.getGeometry(contact.getGeometry()).getUuid().EqualWith(geometryUUID))
                {
                    terrainSystem.removeParticle(terrainSystem.getParticle(contact.getParticleId()));
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        // Unsubscribes only while a simulation instance still exists.
        if (AGXUnity.Simulation.HasInstance)
        {
            AGXUnity.Simulation.Instance.StepCallbacks.PostStepForward -= Post;
        }
        base.OnDestroy();
    }

}
