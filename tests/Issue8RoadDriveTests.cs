/*
 * Exercises road-vehicle drivetrain, sensor and mixer components on a bare vehicle built in code:
 * a GameObject with a Rigidbody, a Vehicle and a VPVehicleController, added after the test scene
 * loads. Components are added straight onto that object, and the private links a prefab would hold
 * are set by reflection through Serialize. Frames or timed play then drive them. Results are read
 * back from the controller's data channels, component properties, events and the rigidbody, or
 * from the data bus resolved from a Zenject scene context run with JALTALORMonoInstaller.
 */
using System;
using System.Reflection;
using AGXUnity;
using TellaDor;
using TellaDor.Services.Bus;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Sensor;
using VehiclePhysics;
using Xunit;
using Zenject;
using Input = VehicleDynamics.Input.TransferBoxInput.InputType;
using Vehicle = VehicleDynamics.ComponentBasedModel.Vehicle;

[Collection("Scene")]
public class Issue8RoadDriveTests
{
    // A road vehicle as its prefab would hold it: root, Vehicle Physics body and rigidbody.
    internal static VPVehicleController RoadVehicle()
    {
        GameObject go = new GameObject("road vehicle");
        go.AddComponent<Rigidbody>();
        go.AddComponent<Vehicle>();
        return go.AddComponent<VPVehicleController>();
    }

    /// <summary>
    /// The installer is added to Installers before Run, so its bindings are in place when the
    /// container is built.
    /// </summary>
    internal static DiContainer SceneContext()
    {
        SceneContext context = new GameObject("scene context").AddComponent<SceneContext>();
        context.Installers.Add(context.gameObject.AddComponent<JALTALORMonoInstaller>());
        context.Run();
        return context.Container;
    }

    // What the prefab's serialized fields would hold.
    internal static T Serialize<T>(T target, string field, object value)
    {
        // The field is looked up on the static type T, not the runtime type, and only among
        // private instance fields; with no match, GetField returns null and SetValue throws. The
        // target is returned so that a call can wrap AddComponent.
        typeof(T).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        return target;
    }

    private static Gearbox AddGearbox(VehicleBase body)
    {
        // The gearbox's private gearboxController is pointed at a GearboxController added to the
        // same object.
        return Serialize(body.gameObject.AddComponent<Gearbox>(), "gearboxController", body.gameObject.AddComponent<GearboxController>());
    }

    [Fact]
    public void GearboxCallsChangeTheVehiclesGearAndMode()
    {
        Host.LoadScene("test_scene");
        VPVehicleController body = RoadVehicle();
        Gearbox gearbox = AddGearbox(body);
        Host.Frame();

        // Selecting D writes its value to the AutomaticGear input channel. A sequential shift down
        // while automatic gives temporal mode, and the auto/manual button then switches to manual.
        gearbox.SetAutomaticMode((int)GearboxAutomaticGear.D);
        Assert.Equal((int)GearboxAutomaticGear.D, body.data.Get(Channel.Input, InputData.AutomaticGear));
        Assert.True(gearbox.IsAutomatic());
        gearbox.ShiftSecuencialGear(-1);
        Assert.True(gearbox.IsTemporalMode);
        gearbox.SetAutoManualButton();
        Assert.True(gearbox.IsManual());
        // Gear 2 is accepted and gear 7 refused. Once the gearbox is blocked, a manual shift up is
        // ignored and ManualGear stays at 2.
        Assert.True(gearbox.SetManualGear(2));
        Assert.Equal(2, gearbox.Gear());
        Assert.False(gearbox.SetManualGear(7));
        gearbox.SetBlocked(true);
        gearbox.ShiftManualGear(1);
        Assert.Equal(2, body.data.Get(Channel.Input, InputData.ManualGear));
        Assert.True(gearbox.IsBlocked);
    }

    [Fact]
    public void GearboxPreselectorPreselectsClearsAndBlocks()
    {
        Host.LoadScene("test_scene");
        VPVehicleController body = RoadVehicle();
        GearboxPreselector preselector = Serialize(body.gameObject.AddComponent<GearboxPreselector>(), "gearPreselector", new GearPreselector());
        Host.Frame();

        // Preselecting 3 and then 9 is expected to leave 6. It isn't written to ManualGear until
        // the clutch input reaches 10000, after which the preselection is cleared.
        preselector.PreselectGear(3);
        preselector.PreselectGear(9);
        Assert.Equal(6, preselector.PreselectedGear);
        Host.Frame();
        Assert.Equal(0, body.data.Get(Channel.Input, InputData.ManualGear));
        body.data.Set(Channel.Input, InputData.Clutch, 10000);
        Host.Frame();
        Assert.Equal(6, body.data.Get(Channel.Input, InputData.ManualGear));
        Assert.False(preselector.HasPreselectedGear);

        // Neutral preselects 0. After a reset, a blocked preselector ignores further requests.
        preselector.PreselectNeutral();
        Assert.Equal(0, preselector.PreselectedGear);
        preselector.ResetPreseletedGear();
        preselector.SetBlocked(true);
        preselector.PreselectGear(-1);
        Assert.False(preselector.HasPreselectedGear);
    }

    [Fact]
    public void TransferBoxEngagesTheInputRatioWhenStoppedInNeutral()
    {
        Host.LoadScene("test_scene");
        VPVehicleController body = RoadVehicle();
        Gearbox gearbox = AddGearbox(body);
        TransferBoxComponent transferBox = body.gameObject.AddComponent<TransferBoxComponent>();
        int engaged = 0;
        transferBox.OnTransferBoxEngaged += () => engaged++;
        Host.Frame();
        Assert.Equal(1f, body.centerDifferential.gearRatio);

        // Ratio 2.6 in NEUTRAL doesn't engage while in D, nor while moving at speed -5 in N. It
        // engages once after the vehicle has stood in N for between 1.9 and 5.1 s, which sets the
        // ratio and puts input channel 4 at 10000.
        transferBox.SetGearsRatio(2.6f, Input.NEUTRAL);
        gearbox.SetAutomaticMode((int)GearboxAutomaticGear.D);
        Host.Play(6f);
        Assert.Equal(0, engaged);
        gearbox.SetAutomaticMode((int)GearboxAutomaticGear.N);
        body.speed = -5f;
        Host.Play(6f);
        body.speed = 0f;
        Host.Play(1.9f);
        Assert.Equal(0, engaged);
        Host.Play(3.2f);
        Assert.Equal(1, engaged);
        Assert.Equal((int)Input.NEUTRAL, transferBox.TransferBoxEngaged);
        Assert.Equal(2.6f, body.centerDifferential.gearRatio);
        Assert.Equal(10000, body.data.Get(Channel.Input, 4));

        // Going back to ratio 1 in HIGH clears input channel 4 within 5.1 s.
        transferBox.SetGearsRatio(1f, Input.HIGH);
        Host.Play(5.1f);
        Assert.Equal(0, body.data.Get(Channel.Input, 4));
    }

    [Fact]
    public void TransferBoxNeutralStartsInNeutral()
    {
        Host.LoadScene("test_scene");
        VPVehicleController body = RoadVehicle();
        AddGearbox(body);
        // The neutral variant is expected to have input channel 4 at 10000 after its first frame.
        body.gameObject.AddComponent<TransferBoxNeutralComponent>();
        Host.Frame();
        Assert.Equal(10000, body.data.Get(Channel.Input, 4));
    }

    [Fact]
    public void TransferControllerKeepsItsStateForPickupsOnly()
    {
        Host.LoadScene("test_scene");
        Vehicle vehicle = RoadVehicle().GetComponent<Vehicle>();
        // CreateIfPickup returns null until the vehicle carries a UserVehiclePickup.
        Assert.Null(TransferController.CreateIfPickup(vehicle));
        vehicle.gameObject.AddComponent<UserVehiclePickup>();
        TransferController transfer = TransferController.CreateIfPickup(vehicle);
        int events = 0;
        transfer.OnTransfer += () => events++;
        transfer.OnDifferential += () => events++;
        transfer.OnChains += () => events++;

        // The four setters are expected to raise three events in all across the transfer,
        // differential and chains handlers. The state then reads FourL, differential blocked and
        // not TwoH.
        transfer.SetTransferInput(TransferState.FourL);
        transfer.SetDifferentialBlock(true);
        transfer.SetChains();
        transfer.SetFourL(true);
        Assert.Equal(3, events);
        Assert.Equal(TransferState.FourL, transfer.TransferPosition);
        Assert.True(transfer.DifferentialBlock && transfer.FourL && !transfer.TwoH);
    }

    [Fact]
    public void ManeuverForceFallsWithSpeedUnlessTheKickstandIsMounted()
    {
        Host.LoadScene("test_scene");
        VPVehicleController body = RoadVehicle();
        Rigidbody rigidbody = body.GetComponent<Rigidbody>();
        // With mass 2 and input 0.5 at speed -0.5, the raw force is 5 × (1.388889 − 0.5) ≈ 4.444
        // and the applied force is half of that, ≈ 2.222. One fixed step then adds 2.222 / 2 ×
        // fixedDeltaTime to the z velocity.
        rigidbody.mass = 2f;
        KickstandComponent kickstand = body.gameObject.AddComponent<KickstandComponent>();
        ManeuverController maneuver = body.gameObject.AddComponent<ManeuverController>();
        maneuver.SetInput(0.5f);

        body.speed = -0.5f;
        Host.Frame();
        float force = 5f * (1.388889f - 0.5f);
        Assert.Equal(force, maneuver.RawForce, 3);
        Assert.Equal(force / 2f, maneuver.ResultForce.z, 3);
        Assert.Equal(force / 4f * Time.fixedDeltaTime, rigidbody.velocity.z, 5);
        body.speed = 3f;
        Host.Frame();
        Assert.Equal(0f, maneuver.RawForce);

        // With the kickstand mounted, the force is expected to be zero and the rigidbody to stay
        // at rest.
        body.speed = 0f;
        kickstand.IsMounted = true;
        rigidbody.velocity = Vector3.zero;
        Host.Frame();
        Assert.Equal(Vector3.zero, maneuver.ResultForce);
        Assert.Equal(Vector3.zero, rigidbody.velocity);
    }

    [Fact]
    public void EngineIdleTellsIdlingFromInertiaAtZeroThrottle()
    {
        Host.LoadScene("test_scene");
        VPVehicleController body = RoadVehicle();
        body.gameObject.AddComponent<VehicleThrottleComponent>();
        EngineIdle idle = body.gameObject.AddComponent<SensorController>().engineIdle;
        // With EngineWorking at 1 on the vehicle channel, standing at zero throttle reads as
        // idling and moving at 2 reads as inertia. A throttle input of 5000 clears both.
        body.data.Set(Channel.Vehicle, VehicleData.EngineWorking, 1);
        Host.Frame();
        Assert.True(idle.isIdling && !idle.hasIntertia);
        body.speed = 2f;
        Host.Frame();
        Assert.True(!idle.isIdling && idle.hasIntertia);
        body.data.Set(Channel.Input, InputData.Throttle, 5000);
        Host.Frame();
        Assert.False(idle.isIdling || idle.hasIntertia);
    }

    [Fact]
    public void MixerTurnsWhileOnAndSlowsToAStopWhenOff()
    {
        Host.LoadScene("test_scene");
        VPVehicleController body = RoadVehicle();
        GameObject drum = new GameObject("drum");
        drum.transform.SetParent(body.transform);
        body.gameObject.AddComponent<MixerDescriptor>().mixerObj = drum;
        MixerController mixer = body.gameObject.AddComponent<MixerController>();
        // A mixer on a vehicle without a MixerDescriptor is switched on for a frame and off again;
        // the test needs this to run without an exception.
        MixerController noDrum = RoadVehicle().gameObject.AddComponent<MixerController>();
        noDrum.SetMixerOn(true);
        Host.Frame();
        noDrum.SetMixerOn(false);

        // Switched on for 0.5 s, the drum turns 50°, which is 100° a second. After it is switched
        // off, it adds 90 to 100° over the next second while slowing, and after 10 s it no longer
        // moves.
        mixer.SetMixerOn(true);
        Host.Play(0.5f);
        Assert.Equal(50f, drum.transform.localEulerAngles.z, 2);
        mixer.SetMixerOn(false);
        Host.Play(1f);
        float angle = drum.transform.localEulerAngles.z;
        Assert.InRange(angle - 50f, 90f, 100f);
        Host.Play(10f);
        angle = drum.transform.localEulerAngles.z;
        Host.Play(1f);
        Assert.Equal(angle, drum.transform.localEulerAngles.z);
    }

    [Fact]
    public void WritersPutTheAccelerometerAndLiftSensorsOnTheBusEachFrame()
    {
        Host.LoadScene("test_scene");
        VPVehicleController body = RoadVehicle();
        SensorController sensors = body.gameObject.AddComponent<SensorController>();
        // The brake-in-movement and engine-idle sensors are set to null, leaving them out of this
        // test.
        sensors.brakeInMovement = null;
        sensors.engineIdle = null;
        LiftAGXSensorController lift = body.gameObject.AddComponent<LiftAGXSensorController>();
        // The lifter constraint runs at a target speed of 0.5, and a single hinge serves as both
        // the steering and the motion wheel, in wheel mode 2.
        lift.lifter = new GameObject("lifter").AddComponent<Constraint>();
        lift.lifter.gameObject.AddComponent<TargetSpeedController>().Speed = 0.5f;
        lift.steeringWheel = lift.motionWheel = new GameObject("hinge").AddComponent<Constraint>();
        lift.wheelMode = 2;
        // Reading Simulation.Instance creates AGX's simulation object before the first frame.
        _ = Simulation.Instance;
        IDataBusService bus = SceneContext().Resolve<IDataBusService>();

        Host.Frame();
        // A 1 m/s jump in one frame is expected to read as 50 / g, an acceleration in multiples of
        // gravity, with the user value rounded to 2 decimals. A frame later both read 0 while the
        // average keeps the rounded value; lift displacement reads 0.03 and FLWheelMode carries
        // wheel mode 2.
        body.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 1f);
        Host.Frame();
        float collision = 50f / Physics.gravity.magnitude;
        Assert.Equal(collision, bus.Read<float>(DataBusKey.CollisionAcceleration), 3);
        Assert.Equal(Math.Round(collision, 2), bus.Read<float>(DataBusKey.UserAcceleration), 3);
        Host.Frame();
        Assert.Equal(0f, bus.Read<float>(DataBusKey.CollisionAcceleration));
        Assert.Equal(0f, bus.Read<float>(DataBusKey.UserAcceleration));
        Assert.Equal(Math.Round(collision, 2), bus.Read<float>(DataBusKey.CollisionAccelerationAverage), 3);
        Assert.Equal(0.03f, bus.Read<float>(DataBusKey.LiftDisplacement), 4);
        Assert.Equal(0f, bus.Read<float>(DataBusKey.WheelDeltaAngle));
        Assert.Equal(2, bus.Read<int>(DataBusKey.FLWheelMode));
    }
}
