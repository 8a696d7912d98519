// Issue 6's jobs: the soil of the machines made by the factory (dumper bucket, shovel, effects), the particle
// generators and the shovel's terrain contacts, with soil particles created through the AGX stand-in.
using System;
using System.Linq;
using System.Reflection;
using AGXUnity;
using AGXUnity.Collide;
using AGXUnity.Model;
using AGXUnity.Utils;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using Zenject;

/// <summary>
/// Tests in the Scene collection run one after another, not in parallel, since they share Unity's
/// loaded scene and the static simulation state.
/// </summary>
[Collection("Scene")]
public class Issue6SoilTests
{
    // The example's scene with a terrain, and the user vehicle made by the factory; no frame played yet.
    public static GameObject Machine(int id, string scene, out DeformableTerrain terrain, out DiContainer container)
    {
        // Loads the named scene through Issue4WheelLoaderTests.Scene and keeps its Zenject
        // container. The terrain is a bare DeformableTerrain added after the load. The id picks
        // the machine: the tests below use 0 where they need a ShovelManager, 1 where they need a
        // BucketManager and DumperDrivetrain, and 2 where they need an ExcavatorCycleComponent.
        container = Issue4WheelLoaderTests.Scene(scene).Container;
        terrain = new GameObject("Terrain").AddComponent<DeformableTerrain>();
        IVehicleService vehicles = container.Resolve<IVehicleService>();
        vehicles.SpawnMainVehicle(id);
        // MainVehicle is cast to Component to reach the spawned vehicle's root GameObject; callers
        // look parts up beneath it by path.
        return ((Component)vehicles.MainVehicle).gameObject;
    }

    /// <summary>
    /// GetInitialized forces the terrain's native object to exist before its soil interface is
    /// read, so this works even before the first frame. The granular body system it returns is
    /// where the tests count, move and remove soil particles.
    /// </summary>
    public static agx.Physics.GranularBodySystem Particles(DeformableTerrain terrain) => terrain.GetInitialized<DeformableTerrain>().Native.getSoilSimulationInterface().getGranularBodySystem();

    /// <summary>
    /// Creates count soil particles all at one point, converting the Unity position to AGX's
    /// handedness; a count of zero or less creates nothing. It reads terrain.Native without
    /// initializing it, and every caller here plays at least one frame first.
    /// </summary>
    public static void Soil(DeformableTerrain terrain, Vector3 at, int count = 1)
    {
        for (int i = 0; i < count; i++)
            terrain.Native.getSoilSimulationInterface().createSoilParticle().setPosition(at.ToHandedVec3());
    }

    /// <summary>
    /// Walks the slash-separated path one name at a time from the machine's root with
    /// Transform.Find, which only searches direct children; a missing name gives null and the next
    /// step throws. Example: "DumpBody/BucketExit" finds DumpBody, then its child BucketExit.
    /// </summary>
    public static T Part<T>(GameObject machine, string path) where T : Component => path.Split('/').Aggregate(machine.transform, (t, name) => t.Find(name)).GetComponent<T>();

    // A serialized field, as the prefab or the inspector would set it.
    public static object Field(object target, string name, object value = null)
    {
        // Searches private instance fields on the runtime type, then one level up on its base type
        // only, so a public field or one declared further up isn't found. A null value means read
        // only, so this can't write null; the value returned is read after any write.
        FieldInfo field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic) ?? target.GetType().BaseType.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        if (value != null)
            field.SetValue(target, value);
        return field.GetValue(target);
    }

    [Fact]
    public void DumperBucketFillsItsAreasLoadsTheSuspensionEmptiesWhenTippedAndTakesKeypadShares()
    {
        GameObject dumper = Machine(1, "test_scene", out DeformableTerrain terrain, out _);
        Transform bone = new GameObject("Bone").transform;
        // Area 4's bone reference is set before the first frame, so it is in place when the
        // components start; the bone's position is checked after the keypad shares below.
        Field(dumper.GetComponent<BucketAreasManager>().bucketAreas[4], "boneReference", new[] { bone });
        Host.Frame();
        BucketManager bucket = dumper.GetComponent<BucketManager>();
        BuckektArea[] areas = dumper.GetComponent<BucketAreasManager>().bucketAreas;
        // Three particles dropped at area 0: area 0 is expected to keep two and pass one on to
        // area 1.
        Soil(terrain, areas[0].transform.position, 3);
        Host.Frame();
        Assert.Equal((2, 1), (areas[0].particlesContained, areas[1].particlesContained));
        // With maxPercentDif at 100, ten more particles at area 0 are expected to end as 10, 2 and
        // 1 in the first three areas, 13 in all, with none left on the terrain.
        bucket.maxPercentDif = 100;
        Soil(terrain, areas[0].transform.position, 10);
        Host.Frames(2);
        Assert.Equal((10, 2, 1), (areas[0].particlesContained, areas[1].particlesContained, areas[2].particlesContained));
        Assert.Empty(Particles(terrain).getParticles());
        // The expected values trace back to 300 per particle: 13 particles give a 3900 load, 13 of
        // the 90 the body holds give 1300/90 ≈ 14.44 percent, the optimal percent is 3900/240 ≈
        // 16.25, and the body's mass becomes 8000 plus the load.
        Assert.Equal(3900f, bucket.GetCurrentLoad());
        Assert.Equal(1300f / 90f, bucket.LoadPercent, 3);
        Assert.Equal(3900f / 240f, bucket.GetOptimalLoadPercent(), 3);
        Assert.Equal(8000f + 3900f, bucket.bucketRB.MassProperties.Mass.Value);
        Assert.True(Part<Transform>(dumper, "DumpBody/SandMound1").gameObject.activeSelf);
        // The loaded body is expected to press the front suspension down by 0.05 and the rear by
        // 0.005.
        Assert.Equal(-0.05f, Part<LockController>(dumper, "FrontSuspension").Position, 4);
        Assert.Equal(-0.005f, Part<LockController>(dumper, "RearSuspension").Position, 4);

        // A collider with a renderer, placed at the bucket exit, is expected to take one particle
        // out of the count, from 13 down to 12.
        GameObject particle = new GameObject("Particle"); particle.AddComponent<BoxCollider>(); particle.AddComponent<MeshRenderer>(); particle.transform.position = Part<Transform>(dumper, "DumpBody/BucketExit").position;
        Host.Frame();
        Assert.Equal(12, bucket.GetCurrentNumOfParticles());

        DumperDrivetrain driveTrain = dumper.GetComponent<DumperDrivetrain>();
        DumperController controller = dumper.GetComponent<DumperController>();
        driveTrain.IgnitionEnabled = driveTrain.IgnitionCmd = true;
        controller.ControllerEnabled = true;
        controller.NormalizedDumpSpeedCmd = 1f;
        ParticleSystem smoke = Part<ParticleSystem>(dumper, "DumpBody/EmptyingParticleGenerator/fxParticlesEmptiyingSmoke");
        // After 1.5 s of tipping the smoke is playing and some, but not all, particles have left.
        // After 3 s more the body is empty and the smoke has stopped.
        Host.Play(1.5f);
        Assert.True(smoke.isPlaying && bucket.GetCurrentNumOfParticles() < 12 && !bucket.IsEmpty());
        Host.Play(3f);
        Assert.True(bucket.IsEmpty() && !smoke.isPlaying);

        // Keypad presses share a load out over the areas with no soil: 4 gives 100 percent, 2
        // gives 50 and 0 empties the body. SetPercentBucket takes a fraction, so 0.5 reads back as
        // 50.
        Host.Frame(KeyCode.Keypad4);
        Assert.Equal(100f, bucket.LoadPercent);
        Host.Frame(KeyCode.Keypad2);
        Assert.Equal(50f, bucket.LoadPercent);
        Transform body = areas[4].transform.parent; // 5 particles an area, 0.15 m each
        // Vector3 == is Unity's approximate comparison, so small float error in the bone's
        // position still passes.
        Assert.True(body.up * 0.75f + body.forward * 0.45f == bone.position);
        Host.Frame(KeyCode.Keypad0);
        Assert.Equal(0f, bucket.LoadPercent);
        bucket.SetPercentBucket(0.5f);
        Assert.Equal(50f, bucket.LoadPercent);
    }

    [Fact]
    public void DumperBucketSharesOutWhatAFullAreaTakesUntilTheBodyIsFull()
    {
        GameObject dumper = Machine(1, "test_scene", out DeformableTerrain terrain, out _);
        Host.Frame();
        BuckektArea[] areas = dumper.GetComponent<BucketAreasManager>().bucketAreas;
        // One particle a frame at area 8 for 95 frames: the body is expected to take 90 of them
        // and leave the 5 it can't hold on the terrain.
        for (int i = 0; i < 95; i++)
        {
            Soil(terrain, areas[8].transform.position);
            Host.Frame();
        }
        Assert.Equal(90, dumper.GetComponent<BucketManager>().GetCurrentNumOfParticles());
        Assert.Equal(5, Particles(terrain).getParticles().Count);
    }

    [Fact]
    public void ShovelCountsWhatItsToolHoldsShowsItsMoundAndARemoteShovelUnloads()
    {
        GameObject loader = Machine(0, "test_scene", out DeformableTerrain terrain, out _);
        DeformableTerrain other = new GameObject("Other terrain").AddComponent<DeformableTerrain>();
        // The second terrain gets a ShovelManagerInitializer holding the loader's shovel
        // descriptor, which ties the same shovel to both terrains.
        other.gameObject.AddComponent<ShovelManagerInitializer>().shovelDescriptor = new[] { loader.GetComponentInChildren<ShovelDescriptor>() };
        Host.Play(0.6f);
        ShovelManager shovel = loader.GetComponent<ShovelManager>();
        Vector3 inBucket = Part<Transform>(loader, "Bucket").position;
        // Four particles go in the bucket and one at the shovel base on the main terrain, and one
        // goes in the bucket on the other terrain.
        Soil(terrain, inBucket, 4);
        Soil(terrain, Part<Transform>(loader, "ShovelBase").position);
        Soil(other, inBucket);
        // MultipleShovelLoad gets both terrains, as an array and as terrain1 and terrain2, plus
        // the loader's shovel; its p1 and p2 are checked per terrain below.
        MultipleShovelLoad multiple = new GameObject("Multiple").AddComponent<MultipleShovelLoad>();
        multiple.terrain = new[] { multiple.terrain1 = terrain, multiple.terrain2 = other };
        multiple.shovel = loader.GetComponentInChildren<DeformableTerrainShovel>();
        UnloadZoneParticlesDetector zone = new GameObject("Zone").AddComponent<UnloadZoneParticlesDetector>();
        zone.terrain = terrain;
        zone.shovel = multiple.shovel;
        float inZone = 0f;
        zone.OnMassVariation += count => inZone = count;
        Host.Frame();
        // Only the four bucket particles count: 4 × 300 = 1200 is 20 percent, so a full shovel is
        // 6000. One of the five particles made on the main terrain is gone after the frame. The
        // other terrain's particle shows as p2 = 1, and the zone reports 4 through
        // OnMassVariation.
        Assert.Equal((4, 1200f, 20f), (shovel.GetCurrentNumOfParticles(), shovel.GetCurrentLoad(), shovel.GetCurrentLoadPercent()));
        Assert.Equal(4, Particles(terrain).getParticles().Count);
        Assert.Equal((4f, 1f, 4f), (multiple.p1, multiple.p2, inZone));

        // SetNearestSandMound(50) shows SandMound3 and sets the load percent to 50 directly.
        shovel.SetNearestSandMound(50f);
        Assert.True(Part<Transform>(loader, "Bucket/SandMound3").gameObject.activeSelf);
        Assert.Equal(50f, shovel.GetCurrentLoadPercent());

        // Handing the shovel to the service, pressing I, then driving with up and right for 8 s is
        // expected to bring the loader into its unloading state.
        shovel.InitializedByService(terrain, true);
        Host.Frame(KeyCode.I);
        Host.Play(8f, KeyCode.UpArrow, KeyCode.RightArrow);
        Assert.True(loader.GetComponent<VehicleDynamics.AGX.WheelLoaderController>().IsUnloading);
        ParticleSystem smoke = Part<ParticleSystem>(loader, "Bucket/EmptyingParticleGenerator/fxParticlesEmptiyingSmoke");
        // A fall from 80 to 60 percent plays the emptying smoke, and a drop to 0 stops it.
        shovel.SetNearestSandMound(80f);
        shovel.SetNearestSandMound(60f);
        Host.Frame();
        Assert.True(smoke.isPlaying);
        shovel.SetNearestSandMound(0f);
        Host.Frame();
        Assert.False(smoke.isPlaying);
    }

    [Fact]
    public void ShovelEffectsPlayOnFirstContactLoadingAndLosingLoad()
    {
        // Runs once for machine 0 and once for machine 2, each in the mine scene.
        foreach (int id in new[] { 0, 2 })
        {
            GameObject machine = Machine(id, "mine", out DeformableTerrain terrain, out _);
            ParticleSystem Fx(string name) => Part<ParticleSystem>(machine, name);
            Vector3 inBucket = Part<Transform>(machine, "Bucket").position;
            Host.Frame();
            Soil(terrain, inBucket, 2);
            Host.Frame();
            // Two particles at the bucket count as first contact: the stones smoke and ambient
            // effects play, and the front effect doesn't.
            Assert.True(Fx("fxPaticlesShovelStonesSmoke").isPlaying && Fx("fxPaticlesShovelAmbiental").isPlaying && !Fx("fxPaticlesShovelFront").isPlaying);
            // The stones smoke is stopped by hand so that the next check sees it start again.
            Fx("fxPaticlesShovelStonesSmoke").Stop();
            Host.Frame(KeyCode.R);
            // After R, the chassis is moved kinematically to (0, 0, -1) with an identity rotation
            // over one second of AGX time, before more soil is loaded.
            Part<RigidBody>(machine, "Chassis").Native.moveTo(new agx.Vec3(0, 0, -1), new agx.Quat(0, 0, 0, 1), 1);
            Soil(terrain, inBucket);
            Host.Frame();
            Assert.True(Fx("fxPaticlesShovelStonesSmoke").isPlaying);
            // Removing a particle from the terrain's granular system counts as losing load, which
            // is expected to play the front effect.
            Particles(terrain).removeParticle(Particles(terrain).getParticles()[0]);
            Host.Frame();
            Assert.True(Fx("fxPaticlesShovelFront").isPlaying);
        }
    }

    [Fact]
    public void GeneratorsCreateSoilParticlesAtTheirPosition()
    {
        GameObject dumper = Machine(1, "test_scene", out DeformableTerrain terrain, out _);
        BucketManager bucket = dumper.GetComponent<BucketManager>();
        Vector3 at = new Vector3(20f, 0f, 0f);
        // The ParticleGenerator sits at (20, 0, 0) and gets the dumper's bucket through its
        // private field.
        ParticleGenerator generator = new GameObject("Generator").AddComponent<ParticleGenerator>();
        generator.transform.position = at;
        Field(generator, "bucketManager", bucket);
        GameObject holder = new GameObject("Generators");
        // The holder sits at (40, 0, 0). Group and Simple keep zero local offsets, so Simple's
        // world position is the holder's too.
        holder.transform.position = 2f * at;
        GameObject group = new GameObject("Group");
        group.transform.SetParent(holder.transform, false);
        SimpleParticleGenerator simple = new GameObject("Simple").AddComponent<SimpleParticleGenerator>();
        simple.transform.SetParent(group.transform, false);
        // Simple is its own prefab, so the clone it makes copies its fields, numOfParticles 2
        // included.
        simple.prefabGenPart = simple.gameObject;
        simple.bucketManager = bucket;
        Field(simple, "numOfParticles", 2);
        Host.Frame();
        generator.ClickOnGenerate(2);
        generator.GenerateParticleAt(-at);
        dumper.GetComponent<BucketAreasManager>().emptyingParticlesGenerator.ClickOnGenerate(1);
        Host.Frame(KeyCode.KeypadMinus, KeyCode.KeypadPlus);
        Host.Play(0.5f);

        // Counts particles at a point by converting AGX positions back to Unity handedness.
        // Unity's Vector3 == is approximate, so tiny drift still matches.
        int At(Vector3 position) => Particles(terrain).getParticles().Count(p => p.getPosition().ToHandedVector3() == position);
        Assert.Equal((2, 1, 2, 1), (At(at), At(-at), At(2f * at), At(new Vector3(0f, 0f, -3f))));
        // The clone is found directly under the holder by Unity's "(Clone)" naming, and it is
        // expected to keep pointing at the same BucketManager.
        Assert.Same(bucket, holder.transform.Find("Simple(Clone)").GetComponent<SimpleParticleGenerator>().bucketManager);
    }

    [Fact]
    public void ShovelContactWithTerrainsAndHeightFieldsFollowsTheirShapesOnceTheServiceIsReady()
    {
        GameObject loader = Machine(0, "mine", out DeformableTerrain terrain, out _);
        // Each terrain object gets a Box so it has a shape to collide with; both start 5 m down.
        terrain.gameObject.AddComponent<Box>();
        terrain.transform.position = Vector3.up * -5f;
        HeightField field = new GameObject("Height field").AddComponent<HeightField>();
        field.gameObject.AddComponent<Box>();
        field.transform.position = Vector3.up * -5f;
        AGXCollisionWithTerrain withTerrain = loader.GetComponent<AGXCollisionWithTerrain>();
        AGXCollisionWithHeightField withField = loader.GetComponent<AGXCollisionWithHeightField>();
        Host.Frame();
        Assert.False(withTerrain.inContact || withField.inContact);
        // Raising only the terrain gives terrain contact alone, and swapping the two heights gives
        // height-field contact alone, so each detector reacts only to its own kind of object.
        terrain.transform.position = Vector3.zero;
        Host.Frame();
        Assert.True(withTerrain.inContact && !withField.inContact);
        terrain.transform.position = field.transform.position;
        field.transform.position = Vector3.zero;
        Host.Frame();
        Assert.True(!withTerrain.inContact && withField.inContact);
    }
}
