// Issue 3: the vehicle framework (root, container, lifecycle, sensors, rigid bodies).
using System.Collections.Generic;
using AGXUnity;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Components;
using VehicleDynamics.Sensor;
using VehiclePhysics;
using Xunit;

[Collection("Scene")]
public class Issue3FrameworkTests
{
    /// <summary>
    /// A recording component. Each lifecycle hook appends its name to Calls, and the container it
    /// receives is kept. It also answers the throttle and wheels interfaces that the root is
    /// queried for.
    /// </summary>
    private class Part : BaseVehicleComponent, IVehicleThrotle, IWheels
    {
        public readonly List<string> Calls = new List<string>();
        public IContainer Container;
        /// <summary>
        /// Returned by GetThrotle; the brake test sets it to 1 so the vehicle reads as throttling.
        /// </summary>
        public int Throttle;

        public override void Init() => Calls.Add("Init");
        public override void InjectDependencies(IContainer container) { Container = container; Calls.Add("Inject"); }
        public override void InitWithDependencies() => Calls.Add("InitWithDependencies");
        public override void OnUpdate() => Calls.Add("OnUpdate");
        public override void OnFixedUpdate() => Calls.Add("OnFixedUpdate");
        public override void Shutdown() => Calls.Add("Shutdown");
        public int GetThrotle() => Throttle;
        public IWheelState[] WheelStates() => new IWheelState[0];
    }

    // A machine: the vehicle root (with a Vehicle Physics body and a rigidbody) and a child part.
    private static ConfigurableVehicle Machine(out GameObject child)
    {
        // The scene is loaded before any object is made. The Rigidbody and VPVehicleController go
        // on the root before ConfigurableVehicle, and the root is expected to take that controller
        // as its VehicleBase.
        Host.LoadScene("test_scene");
        GameObject go = new GameObject("machine");
        go.AddComponent<Rigidbody>();
        go.AddComponent<VPVehicleController>();
        child = new GameObject("part");
        // With worldPositionStays false, the part sits at the root's origin.
        child.transform.SetParent(go.transform, false);
        return go.AddComponent<ConfigurableVehicle>();
    }

    [Fact]
    public void GetterFindsItsMachine()
    {
        ConfigurableVehicle root = Machine(out GameObject child);
        VehicleGetter getter = child.AddComponent<VehicleGetter>();
        Host.Frame();

        // The getter on the child must reach the root through the hierarchy, whichever of the two
        // vehicle types it is asked for.
        Assert.Same(root, getter.GetVehicleComponent<VehicleDynamics.ComponentBasedModel.Vehicle>());
        Assert.Same(root, getter.GetVehicleComponent<VehicleDynamics.Components.IVehicle>());
    }

    [Fact]
    public void RootRunsItsComponentsAndFindsThemByInterface()
    {
        ConfigurableVehicle root = Machine(out GameObject child);
        Part part = child.AddComponent<Part>();
        Host.Frames(2);

        // Setup runs once, in the order Init, Inject, InitWithDependencies. After that, each of
        // the two frames calls OnFixedUpdate before OnUpdate.
        Assert.Equal(new[] { "Init", "Inject", "InitWithDependencies", "OnFixedUpdate", "OnUpdate", "OnFixedUpdate", "OnUpdate" }, part.Calls);
        Assert.Same(root, part.Container);
        Assert.Same(part, root.GetVehicleComponent<IVehicleThrotle>());
        Assert.Same(part, root.GetInteriorComponent<IVehicleThrotle>());
        Assert.Same(part, root.Wheels);
        Assert.Same(root.GetComponent<VPVehicleController>(), root.VehicleBase);
        Assert.Same(root, root.GetComponent<VehicleDynamics.Vehicle>());
        // The root is a single component that counts as both kinds of Vehicle, not two separate
        // ones.
        Assert.Single(root.GetComponents<VehicleDynamics.ComponentBasedModel.Vehicle>());
        Object.Destroy(root.gameObject);
        // Shutdown is expected straight after Destroy, without another frame being played.
        Assert.Equal("Shutdown", part.Calls[^1]);
    }

    [Fact]
    public void OdometerAddsDistanceAndTheControllerGivesIt()
    {
        ConfigurableVehicle root = Machine(out GameObject child);
        SensorController sensors = child.AddComponent<SensorController>();
        root.VehicleBase.speed = -5f;
        // At -5 m/s for one second the odometer gains 5 m, not -5, so distance counts whichever
        // way the machine moves. 5 m is 0.005 km.
        Host.Play(1f);

        Assert.Equal(5f, sensors.odometer.meters, 3);
        Assert.Equal(0.005f, sensors.odometer.kilometers, 5);
        Assert.Equal(sensors.odometer.meters, sensors.DistanceTraveledInMeters);
        Assert.Same(sensors, root.GetVehicleComponent<ISensorController>());
    }

    [Fact]
    public void AccelerometerGivesFilteredAccelerationInTheVehicleFrameInG()
    {
        ConfigurableVehicle root = Machine(out GameObject child);
        SensorController sensors = child.AddComponent<SensorController>();
        sensors.accelerometer.deadzoneThreshold = 0.5f;
        root.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Rigidbody body = root.GetComponent<Rigidbody>();
        // The velocity grows by (4.9035, 0.2, 0) × 0.02 each frame, so at 0.02 s per frame the
        // acceleration is (4.9035, 0.2, 0) m/s². With the root turned 90° about y, world x becomes
        // the vehicle's z.
        for (int step = 1; step <= 5; step++)
        {
            body.velocity = new Vector3(4.9035f, 0.2f, 0f) * (step * 0.02f);
            Host.Frame();
        }

        Accelerometer accelerometer = sensors.accelerometer;
        Assert.Equal(4.9035f, accelerometer.localAcceleration.z, 2);
        // 4.9035 / 9.807 is 0.5 g, which passes the 0.5 deadzone. By contrast, 0.2 / 9.807 ≈
        // 0.0204 g is zeroed in the filtered value but kept in LocalAccelerationNormalized.
        Assert.Equal(0.5f, accelerometer.accelerationNormalized.z, 3);
        Assert.Equal(0f, accelerometer.accelerationNormalized.y);
        Assert.Equal(0.2f / 9.807f, accelerometer.LocalAccelerationNormalized.y, 3);
    }

    [Fact]
    public void BrakeInMovementAndEngineIdleReadTheVehicle()
    {
        ConfigurableVehicle root = Machine(out GameObject child);
        Part part = child.AddComponent<Part>();
        SensorController sensors = child.AddComponent<SensorController>();
        VehicleBase body = root.VehicleBase;
        body.data.Set(Channel.Input, InputData.Brake, 1);
        body.data.Set(Channel.Vehicle, VehicleData.EngineWorking, 1);
        body.speed = 2f;
        // With the brake on at 2 m/s, the engine working and no throttle, the vehicle is braking
        // in movement and coasting on inertia rather than idling.
        Host.Frame();
        Assert.True(sensors.brakeInMovement.brakeInMov);
        Assert.True(sensors.engineIdle.hasIntertia && !sensors.engineIdle.isIdling);

        body.speed = 0.5f;
        // At 0.5 m/s the same inputs read as idling instead, and no longer as braking in movement.
        Host.Frame();
        Assert.False(sensors.brakeInMovement.brakeInMov);
        Assert.True(sensors.engineIdle.isIdling && !sensors.engineIdle.hasIntertia);

        part.Throttle = 1;
        body.data.Set(Channel.Input, InputData.Brake, 0);
        body.speed = 3f;
        // With throttle 1, no brake and 3 m/s, none of the three flags is set.
        Host.Frame();
        Assert.False(sensors.brakeInMovement.brakeInMov || sensors.engineIdle.isIdling || sensors.engineIdle.hasIntertia);
    }

    [Fact]
    public void AlgoryxRigidbodySpeedTranslateAndCollisions()
    {
        Host.LoadScene("test_scene");
        GameObject fake = new GameObject("fake vehicle");
        RigidBody chassis = new GameObject("chassis").AddComponent<RigidBody>();
        RigidBody arm = new GameObject("arm").AddComponent<RigidBody>();
        chassis.transform.SetParent(fake.transform, false);
        arm.transform.SetParent(fake.transform, false);
        arm.transform.localPosition = new Vector3(0f, 2f, 0f);
        Host.Frame();
        AlgoryxVehicleRigidbody rigidbody = new AlgoryxVehicleRigidbody(chassis.transform);

        chassis.Native.moveTo(new agx.Vec3(3, 4, 0), new agx.Quat(0, 0, 0, 1), 1.0);
        Assert.Equal(5f, rigidbody.SpeedInMeterPerSecond(), 4);
        // 5 m/s × 3.6 gives the 18 km/h.
        Assert.Equal(18f, rigidbody.SpeedInKilometersPerHour());

        // Translate moves the chassis's parent to x 10. The arm, 2 m above the chassis inside that
        // parent, then reads (-10, 2, 0) natively because AGX's x axis is mirrored from Unity's.
        rigidbody.Translate(new Vector3(10f, 0f, 0f), Quaternion.identity);
        Assert.Equal(new Vector3(10f, 0f, 0f), fake.transform.position);
        agx.Vec3 armAt = arm.Native.getPosition();
        Assert.Equal((-10.0, 2.0, 0.0), (armAt.x(), armAt.y(), armAt.z()));
        fake.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        rigidbody.AddRelativeForce(new Vector3(0f, 0f, 50f));
        // The force along the turned local z changes the speed from 5 to √20 ≈ 4.4721.
        Assert.Equal((float)System.Math.Sqrt(20), rigidbody.SpeedInMeterPerSecond(), 4);

        Tags[] seen = null;
        rigidbody.OnAlgoryxCollision += (contact, tags) => seen = tags;
        // The tags reach the OnAlgoryxCollision handler unchanged, and a null contact is accepted.
        rigidbody.NotifyCollision(null, new[] { Tags.AGXBucketProp });
        Assert.Equal(new[] { Tags.AGXBucketProp }, seen);
    }
}
