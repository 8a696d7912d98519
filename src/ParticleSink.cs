/*
 * After every simulation step, removes each soil particle in the assigned terrain that touches
 * this object's collision shape, counting and logging each removal. Initialize registers Post on
 * the post-step callback, and OnDestroy detaches it. Holding P spawns one soil particle per frame
 * at x and z within ±0.4 and height 3.
 */
using AGXUnity;
using UnityEngine;

public class ParticleSink : ScriptComponent
{
    private agx.Uuid geometryUUID;
    public AGXUnity.Model.DeformableTerrain terrain;
    int particlesCounter;

    protected override bool Initialize() {
        particlesCounter = 0;
        // GetInitialized makes sure the native geometry exists before its UUID is read. Contacts
        // are later matched against this UUID.
        geometryUUID = GetComponent<AGXUnity.Collide.Shape>().GetInitialized<AGXUnity.Collide.Shape>().NativeGeometry.getUuid();
        UniqueGameObject<AGXUnity.Simulation>.Instance.StepCallbacks.PostStepForward += Post;

        Debug.Log(geometryUUID.str());
        return true;
    }

    void Post() {
        var space = UniqueGameObject<AGXUnity.Simulation>.Instance.Native.getSpace();
        var contacts = space.getParticleGeometryContacts();
        // terrain is public and unchecked here, so an unassigned terrain throws on every step.
        var terrainSystem = terrain.Native.getSoilSimulationInterface().getGranularBodySystem();

        foreach (var contact in contacts) {
            // Contacts with any other geometry are skipped. Only those whose geometry UUID equals
            // this shape's UUID lead to removal.
            if (space.getGeometry(contact.getGeometry()).getUuid().EqualWith(geometryUUID)) {
                var particle = terrainSystem.getParticle(contact.getParticleId());
                particlesCounter++;
                Debug.Log("particlesCounter " + particlesCounter.ToString());
                terrainSystem.removeParticle(particle);
            }
        }
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.P)) {
            terrain.Native.getSoilSimulationInterface().createSoilParticle().setPosition(new agx.Vec3(Random.Range(-0.4f, 0.4f), 3, Random.Range(-0.4f, 0.4f)));
        }
    }

    protected override void OnDestroy() {
        if (UniqueGameObject<AGXUnity.Simulation>.HasInstance) {
            UniqueGameObject<AGXUnity.Simulation>.Instance.StepCallbacks.PostStepForward -= Post;
        }
        base.OnDestroy();
    }
}
