/*
 * Prints a message for each particle contact involving this object's shape, checked after every
 * simulation step. Initialize only schedules CustomInitialize ten seconds later. That method reads
 * the shape's UUID and name and registers Post. OnDestroy detaches Post.
 */
using AGXUnity;
using UnityEngine;

public class SimpleParticlesDetector : AGXUnity.ScriptComponent
{
    agx.Uuid geometryUUID;
    string collName;
    bool isInitialized = false;

    protected override bool Initialize() {
        print("Initialize");
        // Invoke calls by method name after ten seconds of game time. Until then there is no UUID
        // and no callback.
        Invoke("CustomInitialize", 10f);
        return true;
    }


    void CustomInitialize() {
        print("CustomInitialize");
        geometryUUID = GetComponent<AGXUnity.Collide.Shape>().GetInitialized<AGXUnity.Collide.Shape>().NativeGeometry.getUuid();
        collName = GetComponent<AGXUnity.Collide.Shape>().GetInitialized<AGXUnity.Collide.Shape>().NativeGeometry.getName();
        UniqueGameObject<AGXUnity.Simulation>.Instance.StepCallbacks.PostStepForward += Post;
        isInitialized = true;
    }

    void Post() {
        if (isInitialized) {
            CheckParticlesCollisions();
        }
    }

    public void CheckParticlesCollisions() {

        var space = UniqueGameObject<AGXUnity.Simulation>.Instance.Native.getSpace();
        var contacts = space.getParticleGeometryContacts();
        // A null contact list skips the check for that step.
        if (contacts != null) {
            foreach (var contact in contacts) {
                if (space.getGeometry(contact.getGeometry()).getUuid().EqualWith(geometryUUID)) {
                    print("colisiono");
                }
            }
        }
    }

    protected override void OnDestroy() {
        if (UniqueGameObject<AGXUnity.Simulation>.HasInstance) {
            // Removing a handler that was never added does nothing, so destroying the object
            // before the ten seconds pass causes no error here.
            UniqueGameObject<AGXUnity.Simulation>.Instance.StepCallbacks.PostStepForward -= Post;
        }
        base.OnDestroy();
    }
}
