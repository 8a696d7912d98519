/*
 * Spawns the exercise assets flagged for AGX physics and prepares each one after its prefab has
 * been loaded and created over the network. InitializeInScene walks the asset list and hands each
 * flagged asset to the injected creation service, whose nested callbacks end in OnAGXAssetSpawned.
 * Objects carrying the bucket-prop tag are placed through their native AGX rigid body and have
 * their bucket and particle detector started. All other objects are placed through their transform
 * and get AGX boxes that mirror their Unity box colliders.
 */
using TellaDor;
using TellaDor.Enums;
using TellaDor.Services;
using TellaDor.Services.Algoryx;
using TellaDor.TrainingManager.Services.Orchestration.Evaluators.Interfaces;
using System.Linq;
using AGXUnity.Collide;
using AGXUnity.Copier;
using AGXUnity.Utils;
using TextureArrayInspector;
using UnityEngine;
using Zenject;
using AGXUnity;
using agxCollide;
using Box = AGXUnity.Collide.Box;

public class AGXAssetTMStep : BaseTrainingManagerStep
{


    [Inject]
    readonly IGameObjectCreationService goCreationService;

    /// <summary>
    /// Collision-group tag given to each AGX box built in AddAGXComponents.
    /// </summary>
    const string AGXColliderTag = "TMColliderAGX";


    public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        CreateAssets(exerciseConfiguration);
    }



    private void CreateAssets(IExerciseConfiguration exerciseConfiguration)
    {
        foreach (var asset in exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Assets)
        {
            if (asset.AgxPhysics)
            {
                // Loading and creation finish in callbacks, and each closure keeps its own asset
                // because C# scopes the foreach variable per iteration.
                goCreationService.GetEntity(asset.Prefab, loadedObject =>
                {
                    goCreationService.NetCreate(loadedObject, spawned =>
                    {
                        OnAGXAssetSpawned(asset, spawned);
                    });
                });
            }
        }
    }

    void OnAGXAssetSpawned(TrainingManager.TMAsset asset,GameObject spawned)
    {
        spawned.name = asset.Name;

        if(ObjectUtil.IsNotNull(spawned.GetComponent<MultiTag>()) && spawned.GetComponent<MultiTag>().Tags.Contains(Tags.AGXBucketProp))
        {
            // Bucket props are posed on the native AGX body rather than through the transform,
            // with the Unity position and Euler angles converted to AGX handedness first.
            if (spawned.TryGetComponent<AGXUnity.RigidBody>(out var rigidBody))
            {
                rigidBody.Native.setPosition(AGXUnity.Utils.Extensions.ToHandedVec3(asset.Position));
                rigidBody.Native.setRotation(AGXUnity.Utils.Extensions.ToHandedQuat(asset.Angle.EulerToQuat()));
                InitializeAsset(spawned);
                return;
            }

            UnityEngine.Debug.LogError("Could not find AGX.Rigidbody component in TM loadable asset: " + asset.Prefab);
            return;
        }

        spawned.transform.position = asset.Position;
        spawned.transform.eulerAngles = asset.Angle;
        AddAGXComponents(spawned);
    }

    void InitializeAsset(GameObject spawned)
    {

        var bucket = spawned.GetComponentInChildren<BucketManager>();
        var particlesDetector = spawned.GetComponentInChildren<AGXParticlesDetector>();

        bucket?.InitBucket();
        particlesDetector?.InitParticlesDetector();

    }




    void AddAGXComponents(GameObject go)
    {

        GameObject colliders_root = new GameObject("AGXComponents");
        colliders_root.transform.SetParent(go.transform, false);

        // Inactive children are included. Each Unity box is disabled and replaced by an AGX box of
        // half its size, e.g. a size of (2, 1, 4) gives half extents (1, 0.5, 2), placed at the
        // collider's world center and rotation.
        var boxColliders = go.GetComponentsInChildren<UnityEngine.BoxCollider>(true);
        foreach (var unity_collider in boxColliders)
        {
            // Creating a new AGX Dynamics box.

            var collliderGO = new GameObject("AGXBox");
            collliderGO.transform.SetParent(colliders_root.transform, false);
            unity_collider.enabled = false;
            var agx_collider = collliderGO.AddComponent<Box>();
            agx_collider.HalfExtents = unity_collider.size / 2;
            Vector3 world_center = unity_collider.transform.TransformPoint(unity_collider.center);
            agx_collider.transform.SetPositionAndRotation(world_center, unity_collider.transform.rotation);



            var cg = collliderGO.AddComponent<AGXUnity.CollisionGroups>();
            var entry = new AGXUnity.CollisionGroupEntry { Tag = AGXColliderTag };
            cg.Groups.Add(entry);
        }
    }


    /// <summary>
    /// Builds one AGX box from the first child mesh's local bounds, centered at their world
    /// position with no rotation.
    /// </summary>
    void AddAGXBoxColliderFromMesh(GameObject go)
    {
        GameObject colliders_root = new GameObject("AGXComponents");
        colliders_root.transform.SetParent(go.transform, false);
        
        var agx_collider = colliders_root.AddComponent<Box>();

        var mesh = go.GetComponentInChildren<MeshFilter>();
        var bounds = mesh.sharedMesh.bounds;
        agx_collider.HalfExtents = bounds.extents;
        
        var localCenter = bounds.center;
        var world_center = mesh.transform.TransformPoint(localCenter);
        colliders_root.transform.SetPositionAndRotation(world_center, UnityEngine.Quaternion.identity);
    }
}
