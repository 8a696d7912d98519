// Issue 11's jobs: AGX wheel sync on the machine with authority and on a client copy, the network physics
// manager on a remote copy, and the training manager's AGX asset step, with frames played by the Unity stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AGXUnity;
using AGXUnity.Collide;
using AGXUnity.Model;
using AGXUnity.Utils;
using TellaDor.Services;
using TellaDor.TrainingManager.Services.Orchestration.Evaluators.Interfaces;
using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using VehicleDynamics.AGX;
using Xunit;
using Zenject;
using static Issue6SoilTests;

/// <summary>
/// Tests in the same xUnit collection never run in parallel, so these never overlap the other Scene
/// tests.
/// </summary>
[Collection("Scene")]
public class Issue11NetworkTests
{
    /// <summary>
    /// Set by Loader, so every test that injects or resolves through it calls Loader first.
    /// </summary>
    private DiContainer _container;

    // Records what each send streams: the wheels' angles.
    private class RecordingWheelSync : AGXWheelSync
    {
        /// <summary>
        /// Holds one array per send, in the order of sync.wheels, read before the base send runs.
        /// </summary>
        public readonly List<float[]> Sent = new List<float[]>();

        /// <summary>
        /// Records first and then calls the base send, so sending is unchanged and the test sees
        /// each send.
        /// </summary>
        protected override void SendWheels(float timeStamp)
        {
            Sent.Add(wheels.Select(w => w.AngSpeedConstraint.GetCurrentAngle()).ToArray());
            base.SendWheels(timeStamp);
        }
    }

    // The wheel loader made by the factory, before its first frame.
    private GameObject Loader(bool hasAuthority = true)
    {
        _container = Issue4WheelLoaderTests.Scene("test_scene").Container;
        IVehicleService service = _container.Resolve<IVehicleService>();
        service.SpawnMainVehicle(0);
        GameObject loader = ((Component)service.MainVehicle).gameObject;
        // Authority is set before any frame plays, so the machine's first frame already runs as
        // the authority or as a client copy.
        loader.GetComponent<NetworkIdentity>().hasAuthority = hasAuthority;
        return loader;
    }

    // The graphic wheel's turn about its axle, in radians.
    private static float Turn(Transform wheel) => 2f * (float)Math.Atan2(wheel.localRotation.x, wheel.localRotation.w);

    [Fact]
    public void WheelSyncSendsEachWheelsAngleAtTheSendRateFromTheMachineWithAuthority()
    {
        GameObject loader = Loader();
        RecordingWheelSync sync = loader.AddComponent<RecordingWheelSync>();
        _container.Inject(sync);
        // Only the second wheel's hinge is driven, at speed 1, so wheels 0 and 2 stay at 0 and
        // wheel 1's angle grows between sends.
        Part<TargetSpeedController>(loader, "Wheel1Hinge").Speed = 1f;
        Host.Play(1f);
        // Seven sends in 1 s means one every 1/6 s, counting the one at 0; at speed 1 each step
        // between sends is about 1/6 ≈ 0.167 rad, inside the 0.15–0.19 window checked below.
        Assert.Equal(7, sync.Sent.Count); // at 0, 1/6, ..., 1 s
        // The sync holds the four wheel hinges in order, from Wheel0Hinge to Wheel3Hinge.
        Assert.Equal(Enumerable.Range(0, 4).Select(i => Part<Constraint>(loader, "Wheel" + i + "Hinge")), sync.wheels.Select(w => w.AngSpeedConstraint));
        Assert.All(sync.Sent, angles => Assert.Equal(new[] { 0f, 0f }, new[] { angles[0], angles[2] }));
        Assert.True(sync.Sent.Zip(sync.Sent.Skip(1), (a, b) => b[1] - a[1]).All(step => step > 0.15f && step < 0.19f));
        // The machine with authority only sends; its graphic wheel stays unturned.
        Assert.Equal(Quaternion.identity, loader.transform.Find("Wheel1Graphic").localRotation);
    }

    [Fact]
    public void WheelSyncInterpolatesTwoPackagesOntoTheGraphicWheelsOfAClientAndRestartsOnPackagesTooFarApart()
    {
        GameObject loader = Loader(false);
        Constraint hinge = Part<Constraint>(loader, "Wheel0Hinge");
        TargetSpeedController motor = hinge.GetComponent<TargetSpeedController>();
        Transform graphic = loader.transform.Find("Wheel0Graphic");
        motor.Speed = 1f;
        Host.Play(1f);
        // After 1 s at 1 rad/s the graphic has turned more than 0.1 rad but trails the hinge by at
        // least 0.3 rad.
        Assert.InRange(Turn(graphic), 0.1f, hinge.GetCurrentAngle() - 0.3f);
        motor.Speed = 0f;
        Host.Play(1f);
        // With the motor stopped for 1 s, the graphic catches up to the hinge angle to 3 decimal
        // places.
        Assert.Equal(hinge.GetCurrentAngle(), Turn(graphic), 3);
        // Packages too far apart (one physics step in 0.6 s): the interpolation restarts on the newest two, so the
        // graphic wheel shows the step before, not a blend with older packages.
        Time.fixedDeltaTime = 0.6f;
        motor.Speed = 1f;
        Host.Play(1.3f);
        // At 1 rad/s with 0.6 s steps, the graphic shows exactly one step, 0.6 rad, behind the
        // hinge.
        Assert.Equal(hinge.GetCurrentAngle() - 0.6f, Turn(graphic), 3);
        // Frames longer than the maximum delay: one package is queued at each change and the interpolation goes on.
        Host.FrameTime = 0.6f;
        // The frame time is put back to 0.02 s even if the frames throw, so a failure leaves no
        // 0.6 s frames behind.
        try
        {
            Host.Frames(4);
        }
        finally
        {
            Host.FrameTime = 0.02f;
        }
        // After four 0.6 s frames, the graphic trails the hinge by 0.6 to 1.2 rad, one to two
        // steps at 1 rad/s.
        Assert.InRange(Turn(graphic), hinge.GetCurrentAngle() - 1.2f, hinge.GetCurrentAngle() - 0.6f);
    }

    [Fact]
    public void NetworkPhysicsManagerTurnsThePhysicsOfTheRemoteCopysPhysicsPiecesOff()
    {
        GameObject loader = Loader(false);
        // A child with VPPIntegration and a Unity Rigidbody is parented under the loader before
        // the manager is called, so it is part of the copy being configured.
        GameObject vpp = new GameObject("VPP"); vpp.AddComponent<VPPIntegration>();
        vpp.transform.SetParent(loader.transform);
        Rigidbody body = vpp.AddComponent<Rigidbody>();
        _container.Resolve<INetworkPhysicsManager>().ConfigureRemoteVehicle(loader);
        // The AGX chassis body and the steering motor are turned off, the Unity body becomes
        // kinematic, and the controller stays on.
        Assert.False(Part<AGXUnity.RigidBody>(loader, "Chassis").enabled || Part<TargetSpeedController>(loader, "SteerHinge").enabled);
        Assert.True(body.isKinematic);
        Assert.True(loader.GetComponent<WheelLoaderController>().enabled);
        // The wheel motor is driven after the physics is off; after five frames the hinge angle is
        // still 0.
        Part<TargetSpeedController>(loader, "Wheel0Hinge").Speed = 1f;
        Host.Frames(5);
        Assert.Equal(0f, Part<Constraint>(loader, "Wheel0Hinge").GetCurrentAngle());
    }

    [Fact]
    public void AGXAssetStepSpawnsTheAGXAssetsUnderTheirNamesAndGivesThemAGXPhysics()
    {
        // The tm_scene container, from which the step, the creation service and the factory are
        // resolved.
        DiContainer container = Issue4WheelLoaderTests.Scene("tm_scene").Container;
        GameObject step = new GameObject("Step"); step.AddComponent<AGXAssetTMStep>();
        container.InjectGameObject(step);
        IGameObjectCreationService creation = container.Resolve<IGameObjectCreationService>();
        // Made before the step runs; it is the terrain the bucket's detector is later checked to
        // hold.
        DeformableTerrain terrain = new GameObject("Terrain").AddComponent<DeformableTerrain>();
        container.Resolve<IVehicleService>().SpawnMainVehicle(0);
        // A bucket prop: the factory's dumper, with its BucketManager, carried by an AGX body, with a particles detector.
        GameObject bucket = ((Component)container.Resolve<IFactory<int, Action<IUserVehicle>, IUserVehicle>>().Create(1, null)).gameObject;
        bucket.AddComponent<MultiTag>().Tags.Add(Tags.AGXBucketProp);
        bucket.AddComponent<AGXUnity.RigidBody>();
        bucket.AddComponent<BucketParticlesDetector>();
        // Registered under the prefab names the assets below use; NoBody carries the bucket tag
        // but has no AGX body.
        creation.RegisterEntity("Bucket", bucket);
        GameObject noBody = new GameObject("NoBody");
        noBody.AddComponent<MultiTag>().Tags.Add(Tags.AGXBucketProp);
        creation.RegisterEntity("NoBody", noBody);
        GameObject rock = new GameObject("Rock");
        BoxCollider collider = new GameObject("Collider").AddComponent<BoxCollider>();
        collider.transform.SetParent(rock.transform);
        collider.size = new Vector3(2f, 4f, 6f);
        collider.center = new Vector3(0f, 1f, 0f);
        creation.RegisterEntity("Rock", rock);
        // Every asset is placed at (10, 0, 5) and turned 90° about y, which the spawned bucket and
        // rock are checked against.
        TrainingManager.TMAsset Asset(string name, string prefab, bool agx) =>
            new TrainingManager.TMAsset { Name = name, Prefab = prefab, AgxPhysics = agx, Position = new Vector3(10f, 0f, 5f), Angle = new Vector3(0f, 90f, 0f) };
        ExerciseConfiguration exercise = new ExerciseConfiguration { ExerciseTemplate = new ExerciseTemplate { TrainingManagerExercise = new TrainingManagerExercise() } };
        // Bucket1, NoBody1 and Rock1 ask for AGX physics; Rock2 does not.
        exercise.ExerciseTemplate.TrainingManagerExercise.Assets.AddRange(new[] { Asset("Bucket1", "Bucket", true), Asset("NoBody1", "NoBody", true), Asset("Rock1", "Rock", true), Asset("Rock2", "Rock", false) });

        // The step reports the missing AGX body on Console, so the output is captured here and
        // restored in finally even if the step throws.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            step.GetComponent<AGXAssetTMStep>().InitializeInScene(exercise);
            Host.Frames(2);
        }
        finally
        {
            Console.SetOut(console);
        }

        GameObject spawnedBucket = GameObject.Find("Bucket1");
        agx.RigidBody native = spawnedBucket.GetComponent<AGXUnity.RigidBody>().Native;
        // The AGX body's position, converted back to Unity's handedness, equals the asset's
        // position.
        Assert.Equal(new Vector3(10f, 0f, 5f), native.getPosition().ToHandedVector3());
        Assert.Equal(90, spawnedBucket.GetComponent<BucketManager>().maxParticlesAllowed);
        Assert.Equal(terrain, spawnedBucket.GetComponent<BucketParticlesDetector>().terrain);
        Assert.Contains("Could not find AGX.Rigidbody component in TM loadable asset: NoBody", output.ToString());
        GameObject spawnedRock = GameObject.Find("Rock1");
        Assert.Equal((new Vector3(10f, 0f, 5f), 90f), (spawnedRock.transform.position, Mathf.Round(spawnedRock.transform.eulerAngles.y)));
        Box box = spawnedRock.GetComponentInChildren<Box>();
        // The Box's half extents are half the collider size: (2, 4, 6) / 2 = (1, 2, 3).
        Assert.Equal(new Vector3(1f, 2f, 3f), box.HalfExtents);
        // The box has exactly one collision group, tagged TMColliderAGX.
        Assert.Equal("TMColliderAGX", box.GetComponent<CollisionGroups>().Groups.Single().Tag);
        BoxCollider spawnedCollider = spawnedRock.transform.Find("Collider").GetComponent<BoxCollider>();
        // The Unity collider's GameObject stays active while the collider itself is disabled.
        Assert.True(spawnedCollider.gameObject.activeSelf && !spawnedCollider.enabled);
        // Rock2, which has no AGX physics, leaves no GameObject named Rock2 to find.
        Assert.Null(GameObject.Find("Rock2"));
    }
}
