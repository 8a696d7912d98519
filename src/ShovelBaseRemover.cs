/*
 * Deletes soil particles that touch this object's shape. Initialization hooks the simulation's
 * post-step callback. After each step, the callback scans particle–geometry contacts and removes,
 * from the shovel manager's terrain, every particle whose contact geometry has the shape's UUID.
 * OnDestroy unhooks the callback when a simulation instance still exists.
 */
using UnityEngine;
using AGXUnity;
using AGXUnity.Collide;
using AGXUnity.Utils;
using Vector3 = UnityEngine.Vector3;
using Mesh = UnityEngine.Mesh;
using AGXUnity.Model;

using agx;
using Color = UnityEngine.Color;
using Terrain = agxTerrain.Terrain;
using Rigidbody = UnityEngine.Rigidbody;


public partial class ShovelBaseRemover : ScriptComponent
{

    private Uuid geometryUUID;
    [SerializeField] private ShovelManager shovelManager;

    
    protected override bool Initialize()
    {
        // GetInitialized makes sure the shape's native geometry exists before its UUID is read,
        // and the UUID is later matched against each contact's geometry.
        geometryUUID = GetComponent<Shape>().GetInitialized<Shape>().NativeGeometry.getUuid();
        // Simulation is the parent class for all AGX Dynamics for Unity
        // function calls. It is "unique" for the Unity application.
        Simulation.Instance.StepCallbacks.PostStepForward += Post;
        print("BucketBase initialized");
        return true;
    }

    void Post()
    {
        if (shovelManager.terrain)
        {
            var space = GetSimulation().getSpace();
            var terrainSystem = shovelManager.terrain.Native.getSoilSimulationInterface().getGranularBodySystem();
            foreach (var contact in space.getParticleGeometryContacts())
            {
                // The contact holds only a geometry index, so the geometry is looked up in the
                // space to compare UUIDs.
                if (space.getGeometry(contact.getGeometry()).getUuid().EqualWith(geometryUUID))
                {
                    terrainSystem.removeParticle(terrainSystem.getParticle(contact.getParticleId()));
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        // Checking HasInstance first means Instance is touched only when a simulation already
        // exists.
        if (Simulation.HasInstance)
        {
            Simulation.Instance.StepCallbacks.PostStepForward -= Post;
        }
        base.OnDestroy();
    }



   

}
