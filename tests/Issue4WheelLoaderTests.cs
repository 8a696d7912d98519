// Issue 4's jobs: the wheel loader made by the factory through the vehicle service of a scene context with both
// installers, driven by keys and commands, its XE gearbox, kickouts and engine; the installer's bindings.
using System;
using AGXUnity;
using Mock;
using TellaDor;
using TellaDor.Vehicles;
using Tellador.DynamicObject.Services;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using Xunit;
using Zenject;
using static Issue6SoilTests;

[Collection("Scene")]
public class Issue4WheelLoaderTests
{
    /// <summary>
    /// The engine speed expected right after a start by ignition.
    /// </summary>
    private const float Idle = 800f;

    // The example's scene: the scene context with both installers, then the user vehicle spawned by id.
    public static SceneContext Scene(string scene)
    {
        Host.LoadScene(scene);
        GameObject context = new GameObject("SceneContext");
        SceneContext sceneContext = context.AddComponent<SceneContext>();
        // Both installers are added before Run, so the bindings from each are in place when the
        // vehicle service is resolved.
        sceneContext.Installers.Add(context.AddComponent<JALTALORMonoInstaller>());
        sceneContext.Installers.Add(context.AddComponent<MineSimAGXProductInstaller>());
        sceneContext.Run();
        return sceneContext;
    }

    public static GameObject Spawn(int id, string scene = "test_scene")
    {
        IVehicleService service = Scene(scene).Container.Resolve<IVehicleService>();
        service.SpawnMainVehicle(id);
        // One frame after spawning lets the new vehicle initialise. MainVehicle is cast to
        // Component to reach its GameObject.
        Host.Frame();
        return ((Component)service.MainVehicle).gameObject;
    }

    private static GameObject ByCommands()
    {
        GameObject loader = Spawn(0);
        // With the mock's external inputs off and the controller on, the commands a test writes to
        // the controller drive the loader. The engine is started here as well.
        loader.GetComponent<MockWheelLoaderInput>().externalInputsEnabled = false;
        loader.GetComponent<WheelLoaderController>().ControllerEnabled = true;
        loader.GetComponent<WheelLoaderDriveTrain>().StartEngine(true);
        return loader;
    }

    [Fact]
    public void KeysDriveTheWheelLoader()
    {
        GameObject loader = Spawn(0);
        WheelLoaderDriveTrain driveTrain = loader.GetComponent<WheelLoaderDriveTrain>();
        XEGearBox gearBox = loader.GetComponent<XEGearBox>();
        Host.Frame(KeyCode.I, KeyCode.F);
        Assert.True(driveTrain.IsEngineStarted());
        Assert.True(gearBox.clutch.isEngaged());

        // Three frames with these keys held give full throttle and full brake, the parking brake,
        // and a released clutch. They also give 2200 rpm, steering to the negative side, the boom
        // at speed 4 and the bucket moving positively.
        Host.Frames(3, KeyCode.W, KeyCode.S, KeyCode.Space, KeyCode.C, KeyCode.D, KeyCode.UpArrow, KeyCode.LeftArrow);
        Assert.Equal(1f, loader.GetComponent<XEThrottle>().NormalizedThrottle);
        Assert.Equal(1f, loader.GetComponent<XEBrakes>().NormalizedBrake);
        Assert.True(loader.GetComponent<XEBrakes>().ParkingBrake);
        Assert.False(gearBox.clutch.isEngaged());
        Assert.Equal(2200f, driveTrain.GetRPM());
        Assert.True(Part<Constraint>(loader, "SteerHinge").GetCurrentAngle() < 0f);
        Assert.True(loader.GetComponent<WheelLoaderController>().GetNormalizedCurrentSteer() < 0f);
        Assert.Equal(4f, Part<TargetSpeedController>(loader, "BoomPrismatic").Speed, 3);
        Assert.True(Part<TargetSpeedController>(loader, "BucketPrismatic").Speed > 0f);

        // Holding W and T for one frame keeps full throttle and engages the clutch again. Once the
        // arrows are released, both implement speeds fall to 0.
        Host.Frame(KeyCode.W, KeyCode.T);
        Host.Frame();
        Assert.Equal(1f, loader.GetComponent<XEThrottle>().NormalizedThrottle);
        Assert.True(gearBox.clutch.isEngaged());
        Assert.Equal(0f, Part<TargetSpeedController>(loader, "BoomPrismatic").Speed);
        Assert.Equal(0f, Part<TargetSpeedController>(loader, "BucketPrismatic").Speed);
    }

    [Fact]
    public void CommandsMoveTheImplementsWithinRangeLockThemWhenReleasedAndNotWhileHydraulicallyLocked()
    {
        GameObject loader = ByCommands();
        WheelLoaderController controller = loader.GetComponent<WheelLoaderController>();
        Constraint boom = Part<Constraint>(loader, "BoomPrismatic");
        controller.NormalizedBoomSpeedCmd = 1f;
        controller.NormalizedBucketSpeedCmd = -1f;
        // Ten frames of full boom up and full bucket down move the boom past 0.2 and the bucket
        // below -0.02.
        Host.Frames(10);
        Assert.True(boom.GetCurrentAngle() > 0.2f);
        Assert.True(Part<Constraint>(loader, "BucketPrismatic").GetCurrentAngle() < -0.02f);
        HydraulicLock hydraulics = loader.GetComponent<HydraulicLock>();
        hydraulics.IsLocked = true;
        Host.Frame();
        Assert.True(boom.GetComponent<LockController>().Enable);
        hydraulics.IsLocked = false;
        Host.Frames(100);
        // After 100 more frames of full command the boom sits exactly at 3, held there with its
        // lock enabled, so the command can't drive it past the end of its range.
        Assert.Equal(3f, boom.GetCurrentAngle());
        Assert.True(boom.GetComponent<LockController>().Enable);

        controller.NormalizedBoomSpeedCmd = 0f;
        controller.NormalizedBucketSpeedCmd = 0f;
        Host.Frame();
        // Zeroing the commands locks the implements where they are, as the bucket's lock shows.
        Assert.True(Part<LockController>(loader, "BucketPrismatic").Enable);

        hydraulics.IsLocked = true;
        controller.NormalizedBoomSpeedCmd = -1f;
        Host.Frames(5);
        // While the hydraulics are locked, five frames of full down command leave the boom at 3.
        Assert.Equal(3f, boom.GetCurrentAngle());
    }

    [Fact]
    public void XEGearBoxMovesTheRatioStepByStepTowardsTheDesiredOne()
    {
        GameObject loader = Spawn(0);
        XEGearBox gearBox = loader.GetComponent<XEGearBox>();
        Host.Frame(KeyCode.F);
        Assert.Equal(XEGearBox.LeverGears.F, gearBox.leverGear);
        Assert.Equal(4f, gearBox.currentGearRatio);
        // F sets the lever and a ratio of 4. After E, the ratio moves 0.5 per frame starting on
        // the frame after the key: 4 → 3.5, then 3.0, then 2.5 two frames later.
        Host.Frame(KeyCode.E);
        Host.Frame();
        Assert.Equal(3.5f, gearBox.currentGearRatio);
        Host.Frames(2);
        Assert.Equal(2.5f, gearBox.currentGearRatio);
        // With X held, two frames bring the ratio to 2.4.
        Host.Frames(2, KeyCode.X);
        Assert.Equal(2.4f, gearBox.currentGearRatio, 4);
        Host.Frame(KeyCode.Q);
        Assert.Equal(GearboxAutomaticGear.D, gearBox.GetAutomaticMode());
        Host.Frame(KeyCode.N);
        Assert.False(gearBox.clutch.isEngaged());
        // Neutral releases the clutch and gives ratio 0 and gear 0.
        Assert.Equal(0f, gearBox.currentGearRatio);
        Assert.Equal(0, gearBox.Gear());
        // The reverse ratios are replaced by a single -4 before R is pressed. After a settling
        // frame the ratio is -4, the gear -1 and the mode R.
        Field(gearBox, "rGearRatios", new[] { -4f });
        Host.Frame(KeyCode.R);
        Host.Frame();
        Assert.Equal(-4f, gearBox.currentGearRatio);
        Assert.Equal(-1, gearBox.Gear());
        Assert.Equal(GearboxAutomaticGear.R, gearBox.GetAutomaticMode());
    }

    [Fact]
    public void KickoutsDriveBackToTheSavedPositionsAndFloatingModeFreesTheBoom()
    {
        GameObject loader = Spawn(0);
        WheelLoaderController controller = loader.GetComponent<WheelLoaderController>();
        Host.Frame(KeyCode.I);
        // The boom is raised and the bucket turned for 40 frames, then left to settle for two. The
        // two following key frames then save the current boom and bucket positions.
        Host.Frames(40, KeyCode.UpArrow, KeyCode.RightArrow);
        Host.Frames(2);
        Host.Frame(KeyCode.Alpha1, KeyCode.Alpha5);
        Host.Frame(KeyCode.Alpha2, KeyCode.Alpha6);
        // Saved as top or bottom by the side of the middle of its cylinder's range: boom at 35 deg below, bucket at -7 deg above.
        float bucketTop = controller.KickoutBucketTopPosSaved;
        Assert.Equal((controller.BoomValue, controller.BucketValue), (controller.KickoutBoomBottomPosSaved, bucketTop));
        Host.Frames(60, KeyCode.UpArrow, KeyCode.RightArrow);
        // After 60 more frames the same save keys store the now higher boom as top and the bucket
        // as bottom.
        Host.Frame(KeyCode.Alpha2, KeyCode.Alpha6);
        float boomTop = controller.KickoutBoomTopPosSaved;
        float bucketBottom = controller.KickoutBucketBottomPosSaved;
        Assert.Equal((controller.BoomValue, controller.BucketValue), (boomTop, bucketBottom));
        // Ten frames of boom down take it more than 5 below the saved top.
        Host.Frames(10, KeyCode.DownArrow, KeyCode.RightArrow);
        Assert.True(controller.BoomValue < boomTop - 5f);

        // The recall keys drive the boom and bucket back to their saved tops. Eight seconds later
        // both are there within the asserted precision, and the bucket has stopped.
        Host.Frame(KeyCode.Alpha3, KeyCode.Alpha7);
        Host.Play(8f);
        Assert.Equal(boomTop, controller.BoomValue, 1);
        Assert.Equal(bucketTop, controller.BucketValue, 0);
        Assert.Equal(0f, Part<TargetSpeedController>(loader, "BucketPrismatic").Speed);
        // The next recall key sends the bucket to its saved bottom.
        Host.Frame(KeyCode.Alpha8);
        Host.Play(8f);
        Assert.Equal(bucketBottom, controller.BucketValue, 0);

        Host.Frame(KeyCode.G);
        Assert.True(controller.FloatingMode);
        // Floating mode turns off both the boom's target speed controller and its range
        // controller.
        Assert.False(Part<TargetSpeedController>(loader, "BoomPrismatic").Enable);
        Assert.False(Part<RangeController>(loader, "BoomPrismatic").Enable);
    }

    [Fact]
    public void CombustionEngineStartsByIgnitionFollowsTheNativeEngineAndStops()
    {
        GameObject loader = Spawn(0);
        loader.GetComponent<MockWheelLoaderInput>().externalInputsEnabled = false;
        WheelLoaderDriveTrain driveTrain = loader.GetComponent<WheelLoaderDriveTrain>();
        // The ignition command alone doesn't start the engine. It stays off until ignition is
        // enabled, and two frames after that it runs at idle.
        driveTrain.IgnitionCmd = true;
        Host.Frame();
        Assert.False(driveTrain.IsRunning);
        driveTrain.IgnitionEnabled = true;
        Host.Frames(2);
        Assert.True(driveTrain.IsRunning);
        Assert.True(driveTrain.IsEngineStarted());
        Assert.Equal(Idle, driveTrain.GetRPM());
        double fuel = driveTrain.GetTotalFuel();
        Host.Frame();
        // Fuel use keeps growing on each frame the engine runs.
        Assert.True(driveTrain.GetTotalFuel() > fuel);
        driveTrain.StopEngine();
        Host.Frame();
        Assert.False(driveTrain.IsEngineStarted());
        Assert.Equal(0f, driveTrain.GetRPM());
    }

    [Fact]
    public void ProductInstallerResolvesItsBindingsAndTheServiceCallsItsSubscribersOnceTheLoaderIsBuilt()
    {
        DiContainer container = Scene("test_scene").Container;
        // The manager and the cargo module come from the product installer's bindings, and the
        // module's object sits under "CargoModules".
        Assert.Equal("AGXDynamicObjectsManager", ((Component)container.Resolve<IAGXDynamicObjectsManager>()).name);
        Assert.Equal("CargoModules", ((Component)container.Resolve<ICargoIsTranslatedBetweenZonesModule>()).transform.parent.name);

        IVehicleService service = container.Resolve<IVehicleService>();
        string calls = "";
        service.OnStartSpawn += () => calls += "start ";
        service.SubscribeVehicleReady(() => calls += "ready ");
        service.OnCompletedSpawn += () => calls += "completed ";
        service.OnServiceReady += s => calls += "service";
        service.SpawnMainVehicle(0);
        service.SubscribeVehicleReady(() => calls += " late");
        // Spawning calls start, the ready subscriber, completed and then the service-ready
        // handler, in that order. Subscribing after the vehicle is ready calls back at once, which
        // is why " late" is already there.
        Assert.Equal("start ready completed service late", calls);
        Assert.True(service.IsServiceReady);
        Assert.NotNull(service.MainVehicle.GetComponentInVehicle<WheelLoaderController>());
        // The factory rejects id 9 with ArgumentOutOfRangeException; the tests here only spawn ids
        // 0, 1 and 2.
        Assert.Throws<ArgumentOutOfRangeException>(() => container.Resolve<IFactory<int, Action<IUserVehicle>, IUserVehicle>>().Create(9, null));
    }
}
