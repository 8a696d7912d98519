/*
 * Scene tests for the pickup's world features. Each test builds a fresh scene through Spawn, where
 * the SceneContext's PickupInstaller routes the main vehicle spawn into PickupFactory, giving a
 * four-wheeled pickup with tire pressure, inclinometer, offroad and windshield components. Tests
 * then set inputs (tire type, speed, breakdowns, rotation, ground materials, weather, a
 * ceiling-tagged roof), advance the scene with Host.Frame and read the results. The static
 * container and the factory's static glass shader name are shared state that Spawn sets, so the
 * tests must run one at a time.
 */
using System;
using Perception;
using TellaDor.Configuration;
using TellaDor.Interface.Scenography;
using TellaDor.Services.EnvironmentService;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Components;
using VehiclePhysics;
using Xunit;
using Zenject;
using Pressure = VehicleDynamics.ComponentBasedModel.TirePressureEmulatorComponent.TirePressureType;

/// <summary>
/// The Scene collection keeps these tests from overlapping, because each one overwrites the static
/// _container and PickupFactory.GlassShader.
/// </summary>
[Collection("Scene")]
public class Issue9WorldTests
{
    /// <summary>
    /// Shared by every test: Spawn lists only Asphalt as an allowed ground, so any wheel standing
    /// on Mud counts as offroad.
    /// </summary>
    private static readonly PhysicMaterial Asphalt = new PhysicMaterial("asphalt");
    private static readonly PhysicMaterial Mud = new PhysicMaterial("mud");

    // A pickup on four wheels, front axle 1 m higher than the rear one (4 m apart), on asphalt.
    private class PickupFactory : IFactory<int, Action<IUserVehicle>, IUserVehicle>
    {
        /// <summary>
        /// Static and writable because Spawn sets it before spawning the vehicle; Create reads it
        /// when it builds the glass material.
        /// </summary>
        public static string GlassShader = "CustomShaders/Vehicles/SMKGlass";

        [Inject]
        private DiContainer _container;

        public IUserVehicle Create(int vehicleId, Action<IUserVehicle> onCreated)
        {
            // Starts from the road vehicle built by the Issue8 tests, then replaces its wheels
            // with four new ones.
            VPVehicleController body = Issue8RoadDriveTests.RoadVehicle();
            GameObject go = body.gameObject;
            body.wheelState = new WheelState[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject wheel = new GameObject("Wheel" + i); wheel.AddComponent<VPWheelCollider>(); wheel.AddComponent<BoxCollider>();
                wheel.transform.SetParent(go.transform);
                body.wheelState[i] = new WheelState { wheelCol = wheel.GetComponent<VPWheelCollider>(), groundMaterial = new GroundMaterial { physicMaterial = Asphalt } };
                // Even indices sit at x = -1 and odd at x = 1. Indices 0 and 1 are the front pair
                // at y = 1, z = 2, and 2 and 3 are the rear at y = 0, z = -2. That gives a rise of
                // 1 m over 4 m, which the inclinometer test expects as a 25 % grade.
                body.wheelState[i].hit.point = new Vector3(i % 2 == 0 ? -1f : 1f, i < 2 ? 1f : 0f, i < 2 ? 2f : -2f);
            }
            SkinnedMeshRenderer mesh = go.AddComponent<SkinnedMeshRenderer>();
            // Index 1 is the glass material whose _Wetness and _Fog the windshield test reads.
            mesh.sharedMaterials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find(GlassShader)) };
            go.AddComponent<VehicleMeshDescriptor>().mainSkinnedMesh = mesh;
            go.AddComponent<VehiclePhysicsWheels>();
            go.AddComponent<VPTirePressureEmulator>();
            go.AddComponent<BreakdownController>();
            go.AddComponent<VehiclePerceptionController>();
            go.AddComponent<TirePressureEmulatorComponent>();
            go.AddComponent<InclinometerComponent>();
            go.AddComponent<OffroadComponent>();
            go.AddComponent<OffroadController>();
            go.AddComponent<WindshieldComponent>()._windshieldConfig = new WindshieldConfig();
            IUserVehicle vehicle = go.AddComponent<UserVehicle>();
            // Injection runs only after every component has been added, so all of them receive
            // their bindings before onCreated sees the vehicle.
            _container.InjectGameObject(go);
            onCreated(vehicle);
            return vehicle;
        }
    }

    private class PickupInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindIFactory<int, Action<IUserVehicle>, IUserVehicle>().FromFactory<PickupFactory>();
        }
    }

    private static DiContainer _container;

    /// <summary>
    /// Resolves from the container of the latest Spawn, so it is only valid after Spawn has run.
    /// </summary>
    private static VehicleService Service => (VehicleService)_container.Resolve<IVehicleService>();

    private static IEnvironmentService Environment => _container.Resolve<IEnvironmentService>();

    private static GameObject Spawn(string glassShader = "CustomShaders/Vehicles/SMKGlass")
    {
        Host.LoadScene("test_scene");
        SceneContext context = new GameObject("scene context").AddComponent<SceneContext>();
        context.Installers.Add(context.gameObject.AddComponent<TellaDor.JALTALORMonoInstaller>());
        context.Installers.Add(context.gameObject.AddComponent<PickupInstaller>());
        // Restricts the allowed grounds to Asphalt before context.Run, so the offroad components
        // start with that setting.
        new GameObject("scene settings").AddComponent<SceneSettingsHolder>().basicScenerySetting.allowedGrounds = new[] { Asphalt };
        context.Run();
        _container = context.Container;
        // Set after the container is built but before SpawnMainVehicle, because
        // PickupFactory.Create reads it during the spawn.
        PickupFactory.GlassShader = glassShader;
        Service.SpawnMainVehicle(0);
        Host.Frame();
        return Service.MainVehicle.GetComponentInVehicle<VehicleBase>().gameObject;
    }

    [Fact]
    public void TirePressureFollowsTypeSpeedAndBreakdowns()
    {
        GameObject pickup = Spawn();
        VehicleBase body = pickup.GetComponent<VehicleBase>();
        TirePressureEmulatorComponent tires = pickup.GetComponent<TirePressureEmulatorComponent>();
        VPTirePressureEmulator emulator = pickup.GetComponent<VPTirePressureEmulator>();
        // With the system still disabled, the Road input leaves the ratio at 1. Enabling the
        // system applies the Road pressure of 0.7, and Sand lowers it to 0.4.
        tires.SetInput(Pressure.Road);
        Assert.Equal(1f, emulator.pressureRatio);

        tires.SetEnableSystem(true);
        Assert.Equal(0.7f, emulator.pressureRatio);
        tires.SetInput(Pressure.Sand);
        Assert.Equal(0.4f, emulator.pressureRatio);
        Assert.True(tires.InflationSand && !tires.InflationTrail);
        // The Sand setting is expected to change the wheel collider's friction as well.
        Assert.Equal(0.8f, pickup.GetComponentInChildren<BoxCollider>().sharedMaterial.dynamicFriction);

        // A frame must pass before InflationSpeed changes. The test expects level 1 at -9 and
        // level 2 at 10.1.
        body.speed = -9f;
        Host.Frame();
        Assert.Equal(1f, tires.InflationSpeed);
        body.speed = 10.1f;
        Host.Frame();
        Assert.Equal(2f, tires.InflationSpeed);

        BreakdownController breakdowns = pickup.GetComponent<BreakdownController>();
        Breakdown puncture = new Breakdown(Id.Puncture);
        Breakdown blowout = new Breakdown(Id.BlowoutLeftTire);
        // Each active tire breakdown raises InflationBurst by one. It returns to 0 only after both
        // are repaired.
        breakdowns.SetBreakdown(puncture);
        Assert.Equal(1f, tires.InflationBurst);
        breakdowns.SetBreakdown(blowout);
        Assert.Equal(2f, tires.InflationBurst);
        breakdowns.Repair(blowout);
        breakdowns.Repair(puncture);
        Assert.Equal(0f, tires.InflationBurst);
    }

    [Fact]
    public void InclinometerReadsSlopeGradeRollingAndPitching()
    {
        GameObject pickup = Spawn();
        InclinometerComponent inclinometer = pickup.GetComponent<InclinometerComponent>();
        // With the front wheels 1 m above the rear over 4 m, acos(1/√17) is about 75.96°, so the
        // slope is about 14.04° and the grade is 1/4 = 25 %.
        float slope = 90f - (float)Math.Acos(1f / (float)Math.Sqrt(17f)) * Mathf.Rad2Deg;
        Assert.Equal(slope, inclinometer.Slope, 3);
        Assert.Equal(25f, inclinometer.Grade, 2);

        float duringRespawn = -1f;
        // The callback runs a frame mid-respawn and expects the slope to read 0 until the spawn
        // finishes.
        Service.OnStartSpawn += () =>
        {
            Host.Frame();
            duringRespawn = inclinometer.Slope;
        };
        Service.SpawnMainVehicle(0);
        Assert.Equal(0f, duringRespawn);
        Host.Frame();
        Assert.Equal(slope, inclinometer.Slope, 3);

        // Euler(10, 0, -20) is expected to read as rolling 20 and pitching -10. After the rotation
        // resets, the maxima still keep 20 and 10.
        pickup.transform.rotation = Quaternion.Euler(10f, 0f, -20f);
        Assert.Equal(20f, inclinometer.Rolling, 3);
        Assert.Equal(-10f, inclinometer.Pitching, 3);
        pickup.transform.rotation = Quaternion.identity;
        Assert.Equal(0f, inclinometer.Rolling, 3);
        Assert.Equal(20f, inclinometer.MaxRolling, 3);
        Assert.Equal(10f, inclinometer.MaxPitching, 3);

        VPVehicleController noWheels = Issue8RoadDriveTests.RoadVehicle();
        // A vehicle given only two default wheel entries is expected to report a slope of 0.
        noWheels.wheelState = new WheelState[2];
        _container.InjectGameObject(noWheels.gameObject.AddComponent<InclinometerComponent>().gameObject);
        Host.Frame();
        Assert.Equal(0f, noWheels.GetComponent<InclinometerComponent>().Slope);
    }

    [Fact]
    public void WheelsOnGroundNotAllowedMakeTheVehicleOffroad()
    {
        GameObject pickup = Spawn();
        OffroadComponent component = pickup.GetComponent<OffroadComponent>();
        OffroadController controller = pickup.GetComponent<OffroadController>();
        string events = "";
        // Lower-case marks come from the component and capitalised ones from the controller, each
        // followed by the offroad wheel count. The expected string "off2Off2onOn" fixes their
        // firing order and allows one event per transition.
        component.OnOffroad += n => events += "off" + n;
        component.OnOnroad += () => events += "on";
        controller.OnOffroad += n => events += "Off" + n;
        controller.OnOnroad += () => events += "On";
        WheelState[] wheels = pickup.GetComponent<VehicleBase>().wheelState;
        Host.Frame();
        Assert.False(component.IsOffroad || controller.IsOffroad);

        wheels[0].groundMaterial.physicMaterial = Mud;
        // Wheel 0's material is changed in place, while wheel 3 gets a new GroundMaterial. Both
        // must be noticed as offroad.
        wheels[3].groundMaterial = new GroundMaterial { physicMaterial = Mud };
        Host.Frame();
        Assert.True(component.IsOffroad && controller.IsOffroad);
        Assert.Equal("Wheel0", controller.WheelsStateList[0].Name);
        wheels[0].groundMaterial.physicMaterial = Asphalt;
        wheels[3].groundMaterial.physicMaterial = Asphalt;
        Host.Frame();
        Assert.Equal("off2Off2onOn", events);
    }

    [Fact]
    public void WindshieldGlassFollowsWeatherAndCeiling()
    {
        GameObject pickup = Spawn();
        WindshieldComponent windshield = pickup.GetComponent<WindshieldComponent>();
        Material glass = pickup.GetComponent<SkinnedMeshRenderer>().sharedMaterials[1];
        Assert.IsType<SMKGlassHelper>(windshield.GlassHelper);

        // Medium rain gives a wetness of 0.6 and High gives 1. The respawn below expects the new
        // vehicle's glass to take the current weather at once.
        Environment.SetIntensity(EnvironmentParams.TIntensity.Medium);
        Environment.SetWeather(EnvironmentParams.TWeather.Rain);
        Assert.Equal(0.6f, glass.GetFloat("_Wetness"));
        Environment.SetIntensity(EnvironmentParams.TIntensity.High);
        Assert.Equal(1f, glass.GetFloat("_Wetness"));
        windshield.SetInteriorGlassState(GLASS_STATE.FOGGED);
        Assert.Equal(1f, glass.GetFloat("_Fog"));
        Service.SpawnMainVehicle(0);
        Host.Frame();
        Assert.Equal(1f, Service.MainVehicle.GetComponentInVehicle<SkinnedMeshRenderer>().sharedMaterials[1].GetFloat("_Wetness"));

        // The roof, tagged as ceiling, spans 10 × 1 × 10 at a height of 4 above the pickup.
        // Covered glass dries to 0, and after the roof is destroyed it is wet again following one
        // frame.
        GameObject roof = new GameObject("roof") { tag = VehiclePerceptionController.CeilingTag }; roof.AddComponent<BoxCollider>();
        roof.transform.position = new Vector3(0f, 4f, 0f);
        roof.GetComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
        Host.Frame();
        Assert.Equal(0f, glass.GetFloat("_Wetness"));
        UnityEngine.Object.Destroy(roof);
        Host.Frame();
        Assert.Equal(1f, glass.GetFloat("_Wetness"));
        UnityEngine.Object.Destroy(pickup);
        // The glass material stays referenced after its vehicle is destroyed and is expected to
        // read 0 straight away, with no frame passing.
        Assert.Equal(0f, glass.GetFloat("_Wetness"));

        // A different glass shader name makes the windshield pick WindshieldHelper instead of
        // SMKGlassHelper.
        pickup = Spawn("CustomShaders/Vehicles/Windshield3");
        Assert.IsType<WindshieldHelper>(pickup.GetComponent<WindshieldComponent>().GlassHelper);
    }

    [Fact]
    public void FactoryMachineSeesItsRoofAndItsCabinGlassFollowsTheWeather()
    {
        SceneContext context = Issue4WheelLoaderTests.Scene("test_scene");
        IVehicleService service = context.Container.Resolve<IVehicleService>();
        // Vehicle id 1 comes from the scene's own installers rather than PickupFactory, and its
        // cabin glass is material 0.
        service.SpawnMainVehicle(1);
        Host.Frame();
        IUserVehicle dumper = service.MainVehicle;
        Material glass = dumper.GetComponentInVehicle<VehicleMeshDescriptor>().mainSkinnedMesh.sharedMaterials[0];
        bool underRoof = false;
        dumper.PerceptionController.OnCeilingChanged += roofed => underRoof = roofed;
        context.Container.Resolve<IEnvironmentService>().SetIntensity(EnvironmentParams.TIntensity.Medium);
        context.Container.Resolve<IEnvironmentService>().SetWeather(EnvironmentParams.TWeather.Rain);
        Assert.Equal(0.6f, glass.GetFloat("_Wetness"));

        GameObject roof = new GameObject("roof") { tag = VehiclePerceptionController.CeilingTag }; roof.AddComponent<BoxCollider>();
        roof.transform.position = new Vector3(0f, 4f, 0f);
        roof.GetComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
        Host.Frame();
        Assert.True(underRoof);
        Assert.Equal(0f, glass.GetFloat("_Wetness"));
    }
}
