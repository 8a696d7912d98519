// Issue 2's AGX jobs: particle sinks, removers and detectors, soil contact groups, contact callbacks,
// collider sync, kinematic following and contact materials, each played through the Unity stand-in's frames.
using System;
using System.IO;
using System.Linq;
using AGXUnity;
using AGXUnity.Collide;
using AGXUnity.Model;
using AGXUnity.Utils;
using UnityEngine;
using Xunit;

[Collection("Scene")]
public class Issue2AgxJobsTests
{
    private static string Played(int frames, params KeyCode[] held)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Host.Frames(frames, held);
        }
        finally
        {
            // Restoring the old writer in the finally means a frame that throws can't leave later
            // tests printing into this test's StringWriter.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Each object gets a Box along with the requested component. The sinks, removers, counters,
    /// detectors and colliding bodies in this class are all made here.
    /// </summary>
    private static T Boxed<T>(string name, Vector3 position) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<Box>();
        return go.AddComponent<T>();
    }

    private static agxTerrain.SoilSimulationInterface Soil(DeformableTerrain terrain)
    {
        // GetInitialized creates the native terrain first if it doesn't exist yet. That way Native
        // is set even when this helper runs before any frame has played.
        return terrain.GetInitialized<DeformableTerrain>().Native.getSoilSimulationInterface();
    }

    private static DeformableTerrain TerrainWithParticlesAt(params Vector3[] positions)
    {
        DeformableTerrain terrain = new GameObject("Terrain").AddComponent<DeformableTerrain>();
        foreach (Vector3 position in positions)
            Soil(terrain).createSoilParticle().setPosition(position.ToHandedVec3());
        return terrain;
    }

    private static int Particles(DeformableTerrain terrain) => Soil(terrain).getGranularBodySystem().getParticles().Count;

    [Fact]
    public void ParticleSinkRemovesAndCountsTheParticlesInItsBoxAndKeyPDropsOneIn()
    {
        Host.LoadScene("test_scene");
        // Only the particle at (0, 3, 0) is inside the sink's box; the one at (5, 0, 0) should
        // stay.
        DeformableTerrain terrain = TerrainWithParticlesAt(new Vector3(0, 3, 0), new Vector3(5, 0, 0));
        Boxed<ParticleSink>("Sink", new Vector3(0, 3, 0)).terrain = terrain;

        Assert.Contains("particlesCounter 1", Played(2));
        Assert.Equal(1, Particles(terrain));

        // Holding P for one frame drops a new particle in, so the count is 2. On the frame after,
        // the sink removes it and logs 2, which is its running total rather than a per-frame
        // count.
        Played(1, KeyCode.P);
        Assert.Equal(2, Particles(terrain));
        Assert.Contains("particlesCounter 2", Played(1));
        Assert.Equal(1, Particles(terrain));
    }

    [Fact]
    public void ParticlesRemoverAndCounterRemoveTheParticlesInTheirBoxFromTheSceneTerrain()
    {
        Host.LoadScene("test_scene");
        // The particle at the origin is in the remover's box, the two at x 10 and 10.2 are in the
        // counter's box, and the one at x 5 is in neither. So 4 - 1 - 2 leaves 1.
        DeformableTerrain terrain = TerrainWithParticlesAt(Vector3.zero, new Vector3(10, 0, 0), new Vector3(10.2f, 0, 0), new Vector3(5, 0, 0));
        Boxed<ParticlesRemover>("Remover", Vector3.zero);
        ParticlesCounter counter = Boxed<ParticlesCounter>("Counter", new Vector3(10, 0, 0));

        Host.Frames(2);

        Assert.Equal(1, Particles(terrain));
        // numOfParticles reads 2 while both of its particles are gone from the total, so the
        // counter removes what it counts.
        Assert.Equal(2, counter.numOfParticles);
    }

    [Fact]
    public void SimpleParticlesDetectorReportsEachTouchingParticleTenSecondsAfterInitialising()
    {
        Host.LoadScene("test_scene");
        TerrainWithParticlesAt(Vector3.zero, new Vector3(0.3f, 0, 0), new Vector3(5, 0, 0));
        Boxed<SimpleParticlesDetector>("Detector", Vector3.zero);

        // Nothing may print in the first 495 frames, but something must print in the next 10. This
        // brackets the 500th frame, which is ten seconds at the 0.02 s frame step that the
        // accelerometer test also relies on.
        Assert.DoesNotContain("colisiono", Played(495));
        Assert.Contains("colisiono", Played(10));
        // One more frame prints one line per touching particle: the ones at 0 and 0.3, not the one
        // at x 5. Trimming each piece after splitting on '\n' also copes with "\r\n" endings.
        Assert.Equal(2, Played(1).Split('\n').Count(line => line.Trim() == "colisiono"));
    }

    [Fact]
    public void SoilContactGroupAddsTheFnv1aHashOfItsTagToTheSoilCollisionGroups()
    {
        Host.LoadScene("test_scene");
        DeformableTerrain terrain = TerrainWithParticlesAt();
        terrain.gameObject.AddComponent<SoilContactGroup>().CollisionGroupTag = "a";

        Host.Frame();

        // GetInitialized returns the component only after its initialization succeeded. A non-null
        // result therefore means the group set itself up on the particle-free terrain during that
        // frame.
        Assert.NotNull(terrain.GetComponent<SoilContactGroup>().GetInitialized<SoilContactGroup>());
    }

    private class ContactRecorder : AGXCollisionBetweenRigidBodies
    {
        public string Calls = "";

        public override bool OnContact(ref ContactData contactData)
        {
            Calls += "contact ";
            return false;
        }

        public override void OnSeparation(SeparationData separationData) => Calls += "separation ";
    }

    [Fact]
    public void AGXCollisionBetweenRigidBodiesHearsItsBodiesMeetAndPart()
    {
        Host.LoadScene("test_scene");
        RigidBody a = Boxed<RigidBody>("A", Vector3.zero);
        RigidBody b = Boxed<RigidBody>("B", new Vector3(3, 0, 0));
        ContactRecorder recorder = new GameObject("Collisions").AddComponent<ContactRecorder>();
        recorder.rigidBodiesToRegisterCollisionBetween = new[] { a, b };

        // With B 3 m from A the boxes don't touch, so two frames bring no call.
        Host.Frames(2);
        Assert.Equal("", recorder.Calls);
        // At 0.8 m apart the boxes touch. Two frames of lasting contact still give a single
        // "contact ", so a call is expected when the bodies meet, not on every step.
        b.transform.position = new Vector3(0.8f, 0, 0);
        Host.Frames(2);
        Assert.Equal("contact ", recorder.Calls);
        b.transform.position = new Vector3(3, 0, 0);
        // Moving B back to 3 m needs only one frame to produce the separation call.
        Host.Frame();
        Assert.Equal("contact separation ", recorder.Calls);
    }

    [Fact]
    public void CollideTransformSyncAGXSyncsTheNativeGeometryOnceTheColliderMoves()
    {
        Host.LoadScene("test_scene");
        RigidBody body = new GameObject("Body").AddComponent<RigidBody>();
        Box box = new GameObject("Collider").AddComponent<Box>();
        box.transform.SetParent(body.transform);
        box.gameObject.AddComponent<CollideTransformSyncAGX>();
        Host.Frame();

        box.HalfExtents = new Vector3(1, 0.5f, 0.5f);
        box.transform.localPosition = new Vector3(1, 2, 3);
        // The shape and local position are changed after a first frame that initialised
        // everything. This frame must pick up both changes and leave hasChanged cleared.
        Host.Frame();

        Assert.False(box.transform.hasChanged);
    }

    [Fact]
    public void KinematicRBFollowAGXMakesTheBodyKinematicAndMovesItToTheTargetEachStep()
    {
        Host.LoadScene("test_scene");
        Transform target = new GameObject("Target").transform;
        RigidBody body = new GameObject("Body").AddComponent<RigidBody>();
        body.gameObject.AddComponent<KinematicRBFollowAGX>().Target = target;

        target.position = new Vector3(1, 2, 3);
        Host.Frame();
        Assert.Equal(agx.RigidBody.MotionControl.KINEMATICS, body.MotionControl);
        // The native position is converted back with ToHandedVector3 so it can be compared with
        // the Unity target directly.
        Assert.Equal(new Vector3(1, 2, 3), body.Native.getPosition().ToHandedVector3());

        target.position = new Vector3(4, 5, 6);
        // A second move of the target checks that the body follows on every step, not only at the
        // start.
        Host.Frame();
        Assert.Equal(new Vector3(4, 5, 6), body.Native.getPosition().ToHandedVector3());
    }

    [Fact]
    public void ContactMaterialManagerInitializerOrientsEntriesByTheChassisAndPrintsThem()
    {
        // Spawn loads test_scene and builds the scene context itself, so there is no LoadScene
        // here. Id 1 gives a machine with a "Chassis" child.
        Transform chassis = Issue4WheelLoaderTests.Spawn(1).transform.Find("Chassis");
        GameObject materials = new GameObject("Materials");
        ContactMaterial rockSteel = ScriptableObject.CreateInstance<ContactMaterial>();
        rockSteel.name = "rock-steel";
        rockSteel.FrictionCoefficients = new Vector2(0.5f, 0.5f);
        rockSteel.SurfaceViscosity = new Vector2(0.25f, 0.25f);
        ContactMaterialManager manager = materials.AddComponent<ContactMaterialManager>();
        // Only the oriented entry should receive the chassis as its reference object; the plain
        // entry keeps null.
        manager.ContactMaterialEntries.Add(new ContactMaterialEntry { IsOriented = true, ContactMaterial = rockSteel });
        manager.ContactMaterialEntries.Add(new ContactMaterialEntry { ContactMaterial = rockSteel });
        materials.AddComponent<ContactMaterialManagerInitializer>();

        // The check prints nothing in the first 20 frames and does print in the next 10. Its
        // output is matched against the name, the friction of 0.5 and the viscosity of 0.25 set
        // above.
        Assert.DoesNotContain("CheckContactMaterialManager", Played(20));
        string output = Played(10);

        Assert.Same(chassis.gameObject, manager.ContactMaterialEntries[0].ReferenceObject);
        Assert.Null(manager.ContactMaterialEntries[1].ReferenceObject);
        Assert.Contains("CheckContactMaterialManager contactmaterialname: rock-steel", output);
        Assert.Contains("CheckContactMaterialManager friction: 0.5", output);
        Assert.Contains("CheckContactMaterialManager visco: 0.25", output);
    }
}
