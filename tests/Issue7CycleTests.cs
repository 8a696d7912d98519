// Issue 7's jobs: the load cycles of the machines made by the factory, their loads changed through the AGX
// stand-in; the horn and end-of-truck buttons, the traffic service's dumper and the GUI service's popup.
using AGXUnity.Model;
using AGXUnity.Utils;
using TellaDor;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;
using Xunit;
using Zenject;
using static Issue6SoilTests;

[Collection("Scene")]
public class Issue7CycleTests
{
    [Fact]
    public void ShovelCycleRecordsPassesAsksForADumperAndEndsTheTruck()
    {
        GameObject loader = Machine(0, "mine", out DeformableTerrain terrain, out DiContainer container);
        // The GUI service is cast from its interface so the popup message can be read.
        GUIService gui = (GUIService)container.Resolve<IGUIService>();
        ShovelCycleComponent cycle = loader.GetComponent<ShovelCycleComponent>();
        Vector3 inBucket = Part<Transform>(loader, "Bucket").position;
        Host.Frame(KeyCode.I);
        // With no dumper around, the horn brings up a popup starting "No hay".
        Host.Frame(KeyCode.H);
        Assert.StartsWith("No hay", gui.PopupMessage);

        // Speed 2 over about 1 s gives a pass distance of 1.8 to 2, and four particles at 300 each
        // give the 1200 load.
        loader.GetComponent<VPVehicleController>().speed = 2f;
        Soil(terrain, inBucket, 4);
        Host.Play(1f);
        ShovelLoadCycle.LoadSubcycle pass = Assert.Single(Assert.Single(cycle.LoadCycles).shovelCycle);
        Assert.Equal(1200f, pass.CycleLoad);
        Assert.InRange(pass.CycleTime, 0.9f, 1f);
        Assert.InRange(pass.CycleDistance, 1.8f, 2f);
        Host.Frame(KeyCode.H);
        Assert.StartsWith("Posición", gui.PopupMessage);

        Host.Play(3f, KeyCode.UpArrow);
        // A Vehicle parked at (6, 0, 0) blocks the horn's spawn point and gives "No es posible".
        // Object.Destroy only takes effect at the end of a frame, so one frame passes before the
        // horn spawns a dumper there.
        GameObject parked = new GameObject("Parked"); parked.AddComponent<VehicleDynamics.Vehicle>();
        parked.transform.position = new Vector3(6f, 0f, 0f);
        Host.Frame(KeyCode.H);
        Assert.StartsWith("No es posible", gui.PopupMessage);
        Object.Destroy(parked);
        Host.Frame();
        Host.Frame(KeyCode.H);
        BucketManager dumper = Object.FindAnyObjectByType<BucketManager>();
        Assert.Equal(new Vector3(6f, 0f, 0f), dumper.transform.position);
        Host.Frame();
        Host.Frame(KeyCode.H);
        Assert.StartsWith("Actualmente", gui.PopupMessage);

        // Three of the four particles move into the dumper's area 0 and the rest go 20 m off, so
        // one particle, 300, is expected as wasted cargo after 2.1 s. The pass time then stops
        // growing and the popup clears.
        var particles = Particles(terrain).getParticles();
        for (int i = 0; i < particles.Count; i++)
            particles[i].setPosition((i < 3 ? dumper.GetComponent<BucketAreasManager>().bucketAreas[0].transform.position : Vector3.right * 20f).ToHandedVec3());
        Host.Play(2.1f);
        Assert.Equal(300f, Field(cycle, "_wastedCargo"));
        float closed = pass.CycleTime;
        Host.Play(1f);
        Assert.Equal(closed, pass.CycleTime);
        Assert.Null(gui.PopupMessage);

        // Y is expected to remove the dumper, which Unity's bool conversion reports as false once
        // it is destroyed; new soil then starts a second load cycle.
        Host.Frame(KeyCode.Y);
        Assert.False(dumper);
        Soil(terrain, inBucket);
        Host.Frames(2);
        Assert.Equal(2, cycle.LoadCyclesCounter);
    }

    [Fact]
    public void ShovelCycleRecordsNothingOutsideSimulationMode()
    {
        // SimMode is static, so the finally block puts Simulation back for the other tests in the
        // collection.
        JALTALORMonoInstaller.SimMode = new SimulatorMode(SimulatorMode.Kind.Instructor);
        try
        {
            GameObject loader = Machine(0, "mine", out DeformableTerrain terrain, out _);
            Host.Frame();
            Soil(terrain, Part<Transform>(loader, "Bucket").position, 4);
            Host.Frames(3);
            Assert.Equal(0, loader.GetComponent<ShovelCycleComponent>().LoadCyclesCounter);
        }
        finally
        {
            JALTALORMonoInstaller.SimMode = new SimulatorMode(SimulatorMode.Kind.Simulation);
        }
    }

    [Fact]
    public void ExcavatorCycleTimesPassesWithoutDistance()
    {
        GameObject excavator = Machine(2, "mine", out DeformableTerrain terrain, out _);
        ExcavatorCycleComponent cycle = excavator.GetComponent<ExcavatorCycleComponent>();
        excavator.GetComponent<VPVehicleController>().speed = 2f;
        Host.Frame();
        Soil(terrain, Part<Transform>(excavator, "Bucket").position, 2);
        Host.Play(1f);
        ShovelLoadCycle truck = Assert.Single(cycle.LoadCycles);
        ShovelLoadCycle.LoadSubcycle pass = Assert.Single(truck.shovelCycle);
        // Two particles give 600, yet the pass and truck distances stay 0 even with the speed at
        // 2.
        Assert.Equal(600f, pass.CycleLoad);
        Assert.InRange(pass.CycleTime, 0.9f, 1f);
        Assert.Equal((0f, 0f), (pass.CycleDistance, truck.TruckDistance));
        // Removing both particles empties the bucket. 2.1 s later the pass is closed, while the
        // truck's time keeps running past it.
        Particles(terrain).removeParticle(Particles(terrain).getParticles()[0]);
        Particles(terrain).removeParticle(Particles(terrain).getParticles()[0]);
        Host.Play(2.1f);
        float closed = pass.CycleTime;
        Host.Play(1f);
        Assert.Equal(closed, pass.CycleTime);
        Assert.True(truck.TruckTime > closed);
    }

    [Fact]
    public void DumperCycleClosesTwoSecondsAfterEmptyingAndStartsAtTheHorn()
    {
        GameObject dumper = Machine(1, "mine", out DeformableTerrain terrain, out _);
        DumperCycleComponent cycle = dumper.GetComponent<DumperCycleComponent>();
        BucketManager bucket = dumper.GetComponent<BucketManager>();
        // The horn press marks the cycle's start: the cycle's private time is checked against the
        // time elapsed since this press.
        Host.Frame(KeyCode.H);
        float horn = Time.time;
        Host.Play(1f);
        Soil(terrain, dumper.GetComponent<BucketAreasManager>().bucketAreas[0].transform.position, 2);
        Host.Frames(3);
        Assert.Equal(600f, cycle.CargoInVehicle);

        DumperDrivetrain driveTrain = dumper.GetComponent<DumperDrivetrain>();
        DumperController controller = dumper.GetComponent<DumperController>();
        driveTrain.IgnitionEnabled = driveTrain.IgnitionCmd = true;
        controller.ControllerEnabled = true;
        controller.NormalizedDumpSpeedCmd = 1f;
        // Frames are stepped until the body is empty, then until the cycle counter rises; the gap
        // between the two is expected to be 2 to 2.1 s.
        while (!bucket.IsEmpty())
            Host.Frame();
        float emptied = Time.time;
        while (cycle.LoadCyclesCounter == 0)
            Host.Frame();
        Assert.InRange(Time.time - emptied, 2f, 2.1f);
        Assert.Single(cycle.LoadCycles);
        Assert.Equal(Time.time - horn, (float)Field(cycle, "_timeInSeconds"), 3);
    }
}
