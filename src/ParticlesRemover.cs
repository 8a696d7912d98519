/*
 * After each simulation step, deletes every soil particle touching this object's collision shape.
 * It finds the first DeformableTerrain in the scene during Initialize. It does the same work as
 * ParticlesCounter but keeps no count. Post is registered on the post-step callback and removed
 * again in OnDestroy.
 */
using AGXUnity;
using UnityEngine;

public class ParticlesRemover : AGXUnity.ScriptComponent
{
    agx.Uuid geometryUUID;
    AGXUnity.Model.DeformableTerrain terrain;


    protected override bool Initialize() {

        // The terrain field is private and unserialized, so the scene search supplies it.
        if (!terrain) {
            terrain = FindAnyObjectByType<AGXUnity.Model.DeformableTerrain>();
            if (terrain) {
                print("ParticlesRemover: Terrain found: " + terrain);
            } else {
                print("ParticlesRemover: Terrain not found");
            }
        }

        geometryUUID = GetComponent<AGXUnity.Collide.Shape>().GetInitialized<AGXUnity.Collide.Shape>().NativeGeometry.getUuid();
        UniqueGameObject<AGXUnity.Simulation>.Instance.StepCallbacks.PostStepForward += Post;
        return true;
    }

    void Post() {
        // When no terrain was found, Post does nothing on each step.
        if (terrain) {
            var space = UniqueGameObject<AGXUnity.Simulation>.Instance.Native.getSpace();
            var contacts = space.getParticleGeometryContacts();
            var terrainSystem = terrain.Native.getSoilSimulationInterface().getGranularBodySystem();

            foreach (var contact in contacts) {
                // Matching is by UUID, so other shapes' contacts leave particles in place.
                if (space.getGeometry(contact.getGeometry()).getUuid().EqualWith(geometryUUID)) {
                    var particle = terrainSystem.getParticle(contact.getParticleId());
                    terrainSystem.removeParticle(particle);
                }
            }
        }
    }

    protected override void OnDestroy() {
        if (UniqueGameObject<AGXUnity.Simulation>.HasInstance) {
            UniqueGameObject<AGXUnity.Simulation>.Instance.StepCallbacks.PostStepForward -= Post;
        }
        base.OnDestroy();
    }
}
