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
        
        AGXUnity.Simulation.Instance.StepCallbacks.PostStepForward += Post;
        print("BucketBase initialized");
        return true;
    }


}
