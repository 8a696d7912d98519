// Issue 5's jobs: the dumper (id 1) and the excavator (id 2) made by the factory through the vehicle service,
// their gearboxes, steering, engine, dump body and bucket; the low-profile gearboxes on their own object.
using System.Collections.Generic;
using AGXUnity;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using Xunit;
using static Issue6SoilTests;

[Collection("Scene")]
public class Issue5DumperExcavatorTests
{
    [Fact]
    public void DumperGearBoxBuildsItsAgxGearboxShiftsWithinTheAutomaticGearsAndGivesCustomRpms()
    {
        GameObject dumper = Issue4WheelLoaderTests.Spawn(1);
        DumperGearBox gearBox = dumper.GetComponent<DumperGearBox>();
        // The AGX gearbox exists once the dumper is spawned, and its dry clutch starts disengaged.
        Assert.NotNull(gearBox.AGXgearBox);
        Assert.False(gearBox.AGXDryClutch.isEngaged());
        // Two shifts of +1 from index 0 give 2, and a shift of -5 stops at 0 rather than going
        // negative. While blocked, a shift is ignored.
        gearBox.ShiftAutomaticMode(1);
        gearBox.ShiftAutomaticMode(1);
        Assert.Equal(2, Field(gearBox, "automaticGearsIndex"));
        gearBox.ShiftAutomaticMode(-5);
        Assert.Equal(0, Field(gearBox, "automaticGearsIndex"));
        gearBox.SetBlocked(true);
        gearBox.ShiftAutomaticMode(1);
        Assert.Equal(0, Field(gearBox, "automaticGearsIndex"));

        dumper.GetComponent<DumperDrivetrain>().StartEngine(true);
        Host.Frame();
        // With the engine running and gear 0, the custom speed is 700 rpm.
        Assert.Equal(700f, gearBox.GetCustomRPMs());
        // moveTo over 0.1 s gives the chassis 10 m/s toward a point 1 m away, which is the 10 in
        // the expected value below.
        dumper.transform.Find("Chassis").GetComponent<RigidBody>().Native.moveTo(new agx.Vec3(0, 0, 1), new agx.Quat(0, 0, 0, 1), 0.1);
        gearBox.currentGear = 1;
        // In gear 1 the speed stays at 700 until ClucthReleased is called.
        Assert.Equal(700f, gearBox.GetCustomRPMs());
        gearBox.ClucthReleased();
        // After that it follows the wheels: 10 × 40 × 0.1 × 60 / 2.042035 = 2400 / 2.042035 ≈
        // 1175.3 rpm.
        Assert.Equal(10f * 40f * 0.1f * 60f / 2.042035f, gearBox.GetCustomRPMs(), 2);
        gearBox.currentGear = -1;
        // Gears -1 and 5 both fall back to 700.
        Assert.Equal(700f, gearBox.GetCustomRPMs());
        gearBox.currentGear = 5;
        Assert.Equal(700f, gearBox.GetCustomRPMs());
        dumper.GetComponent<DumperDrivetrain>().StopEngine();
        gearBox.currentGear = 0;
        // With the engine stopped, gear 0 gives 0 rpm.
        Assert.Equal(0f, gearBox.GetCustomRPMs());
    }

    [Fact]
    public void LowProfileGearBoxesSetTheirModeByGearAndShiftUpOnceAtTheTopRpm()
    {
        Host.LoadScene("test_scene");
        LPR2900GearBox gearBox = new GameObject("LowProfile").AddComponent<LPR2900GearBox>();
        Field(gearBox, "automaticGears", new List<GearboxAutomaticGear> { GearboxAutomaticGear.R, GearboxAutomaticGear.N, GearboxAutomaticGear.D });
        Field(gearBox, "gearRatios", new[] { -4.0, 0.0, 4.0, 2.0, 1.0 });
        Field(gearBox, "rpmsTopRatios", new[] { 0.0, 1800.0, 1800.0, 1800.0 });
        Field(gearBox, "rpmsBottonRatios", new[] { 0.0, 900.0, 900.0, 900.0 });
        // The private gear tables are written before Initialize, so it reads these five ratios and
        // the 1800 and 900 limits.
        gearBox.Initialize();
        gearBox.SetAutomaticMode(GearboxAutomaticGear.D);
        Assert.Equal(GearboxAutomaticGear.D, gearBox.GetAutomaticMode());
        gearBox.SetBlocked(true);
        gearBox.SetAutomaticMode(GearboxAutomaticGear.R);
        // While blocked, the change to R is ignored and D stays.
        Assert.Equal(GearboxAutomaticGear.D, gearBox.GetAutomaticMode());
        Assert.Equal(LowProfileGearBox.Gears.FIRST, gearBox.currentGear);
        Assert.Equal(1, (int)gearBox.currentGear);

        gearBox.rmpsReference = 1900;
        // A reference of 1900, above the 1800 top, shifts FIRST to SECOND over three frames. Only
        // after dipping to 1500 for a frame does a return to 1900 reach THIRD.
        Host.Frames(3);
        Assert.Equal(LowProfileGearBox.Gears.SECOND, gearBox.currentGear);
        gearBox.rmpsReference = 1500;
        Host.Frame();
        gearBox.rmpsReference = 1900;
        Host.Frames(3);
        Assert.Equal(LowProfileGearBox.Gears.THIRD, gearBox.currentGear);
        Assert.Equal(3, (int)gearBox.currentGear);
        gearBox.DesiredGearDown();
        gearBox.rmpsReference = 800;
        // Asking for a lower gear at 800 rpm, below the 900 bottom, drops THIRD to SECOND in one
        // frame.
        Host.Frame();
        Assert.Equal(LowProfileGearBox.Gears.SECOND, gearBox.currentGear);
        // The lever sets the gear directly: FOURTH gives Gear() 4.
        gearBox.LeverGearChanged(LPR2900GearBox.LeverGears.FOURTH);
        Assert.Equal(4, gearBox.Gear());
    }

    [Fact]
    public void ExcavatorGearBoxScalesRatioAndRpmByModeAndGivesNoRpmWithTheEngineOff()
    {
        GameObject excavator = Issue4WheelLoaderTests.Spawn(2);
        ExcavatorGearBox gearBox = excavator.GetComponent<ExcavatorGearBox>();
        Assert.True(gearBox.IsTurtleModeActive());
        // Turtle mode is on at spawn and the engine is off, so the speed is 0 rpm.
        Assert.Equal(0f, gearBox.GetCustomRPMs());
        gearBox.SetGearWheelValue(0f);
        Assert.Equal(40f, gearBox.gearRatio);
        excavator.GetComponent<ExcavatorDriveTrainWheels>().StartEngine(true);
        // Started with no frame in between, the engine gives 800 rpm at wheel value 0 with ratio
        // 40. Wheel value 1 gives ratio 25 and 1400 rpm.
        Assert.Equal(800f, gearBox.GetCustomRPMs());
        gearBox.SetGearWheelValue(1f);
        Assert.Equal(25f, gearBox.gearRatio);
        Assert.Equal(1400f, gearBox.GetCustomRPMs());
        gearBox.ActiveRabbitMode();
        gearBox.SetGearWheelValue(1f);
        // In rabbit mode, wheel value 1 gives ratio 10 and 2000 rpm.
        Assert.Equal(10f, gearBox.gearRatio);
        Assert.Equal(2000f, gearBox.GetCustomRPMs());
    }

    [Fact]
    public void DumperSteerSetsBothWheelLockPositions()
    {
        GameObject dumper = Issue4WheelLoaderTests.Spawn(1);
        dumper.GetComponent<DumperSteerAGX>().NormalizedSteer = 0.5f;
        Host.Frame();
        // 0.5 × 40° = 20°, about 0.3491 rad. It is set on the second lock controller of each front
        // steer object.
        Assert.Equal(0.5f * 40f * Mathf.Deg2Rad, dumper.transform.Find("FrontLeftSteer").GetComponents<LockController>()[1].Position, 4);
        Assert.Equal(0.5f * 40f * Mathf.Deg2Rad, dumper.transform.Find("FrontRightSteer").GetComponents<LockController>()[1].Position, 4);
    }

    [Fact]
    public void DumpBodyAngleFollowsItsHingeAndTheSuspensionsTheirCommand()
    {
        GameObject dumper = Issue4WheelLoaderTests.Spawn(1);
        DumperDrivetrain driveTrain = dumper.GetComponent<DumperDrivetrain>();
        DumperController controller = dumper.GetComponent<DumperController>();
        driveTrain.IgnitionEnabled = driveTrain.IgnitionCmd = true;
        Host.Frames(2);
        controller.ControllerEnabled = true;
        controller.NormalizedDumpSpeedCmd = 1f;
        // One second of full dump command leaves the body partly tipped, strictly between 0.05 and
        // 0.99.
        Host.Play(1f);
        float tipping = controller.GetNormalizedBucketAngle();
        Assert.InRange(tipping, 0.05f, 0.99f);
        dumper.GetComponent<HydraulicLock>().IsLocked = true;
        Host.Frame();
        // Locking the hydraulics enables the dump hinge lock within one frame.
        Assert.True(Part<LockController>(dumper, "DumpHinge").Enable);
        dumper.GetComponent<HydraulicLock>().IsLocked = false;
        Host.Play(10f);
        Assert.Equal(1f, controller.GetNormalizedBucketAngle());
        controller.NormalizedDumpSpeedCmd = 0f;
        Host.Frame();
        // After ten seconds bring the body to full tip, a zero command holds it there with the
        // lock.
        Assert.True(Part<LockController>(dumper, "DumpHinge").Enable);

        controller.dumperSuspensionController.SetSuspensions(1f, 0.5f);
        // Command 1 puts the front suspension at -0.15, and 0.5 puts the rear at -0.075.
        Assert.Equal(-0.15f, Part<LockController>(dumper, "FrontSuspension").Position, 4);
        Assert.Equal(-0.075f, Part<LockController>(dumper, "RearSuspension").Position, 4);
    }

    [Fact]
    public void ExcavatorBucketValueAndUnloadingFollowTheBucketHinge()
    {
        GameObject excavator = Issue4WheelLoaderTests.Spawn(2);
        ExcavatorController controller = excavator.GetComponent<ExcavatorController>();
        excavator.GetComponent<ExcavatorDriveTrainWheels>().StartEngine(true);
        controller.ControllerEnabled = true;
        controller.NormalizedBoomSpeedCmd = -1f;
        controller.NormalizedBucketSpeedCmd = 1f;
        Host.Play(1f);
        // BucketValue is the bucket hinge angle in degrees with its sign flipped. After a second
        // of command it is below -5°, and the bucket is not yet unloading.
        Assert.Equal(-Part<Constraint>(excavator, "BucketHinge").GetCurrentAngle() * Mathf.Rad2Deg, controller.BucketValue);
        Assert.True(controller.BucketValue < -5f);
        Assert.False(controller.IsUnloading);
        excavator.GetComponent<HydraulicLock>().IsLocked = true;
        Host.Frame();
        Assert.True(Part<LockController>(excavator, "BucketHinge").Enable);
        excavator.GetComponent<HydraulicLock>().IsLocked = false;
        Host.Play(10f);
        // Ten more seconds of command make the bucket unload, and four seconds of command the
        // other way stop it.
        Assert.True(controller.IsUnloading);
        controller.NormalizedBucketSpeedCmd = -1f;
        Host.Play(4f);
        Assert.False(controller.IsUnloading);
    }
}
