// The HUD panels: a screen holding them and their descriptors, placed beside the example's scene context, shows the
// user vehicle's live values, which the telemetry service reads from the machine.
using System.Linq;
using AGXUnity;
using TellaDor.HUD;
using TMPro;
using UnityEngine;
using VehicleDynamics;
using UnityEngine.UI;
using Xunit;
using Zenject;

/// <summary>
/// Tests in the same xUnit collection never run in parallel, so these tests do not run alongside
/// the other Scene tests that build and play the same scene.
/// </summary>
[Collection("Scene")]
public class Issue10HudTests
{
    /// <summary>
    /// Each call makes a new GameObject, so every text and image the panels are given is a separate
    /// object.
    /// </summary>
    private static TextMeshProUGUI Txt() => new GameObject("Text").AddComponent<TextMeshProUGUI>();

    private static Image Img() => new GameObject("Image").AddComponent<Image>();

    // The example's scene context, a screen holding the panels with their descriptors (injected through the
    // context), then the machine spawned.
    private static GameObject Hud(int machine)
    {
        // This is the container the scene context ran with; the screen is made after that run, so
        // it is injected by hand below.
        DiContainer container = Issue4WheelLoaderTests.Scene("test_scene").Container;
        GameObject screen = new GameObject("Screen"); screen.AddComponent<HScreen>();
        // Each panel is a child of the screen carrying both components, and the descriptor's texts
        // and images are filled in before the screen is injected.
        HDES_PI_DP_DisplayScreen display = Panel<HCOM_PI_DP_DisplayScreen, HDES_PI_DP_DisplayScreen>(screen);
        display.velocityText = Txt(); display.fakeWorkHoursText = Txt(); display.gearText1 = Txt(); display.gearText2 = Txt();
        HDES_PI_DP_PerformanceInfo info = Panel<HCOM_PI_DP_PerformanceInfo, HDES_PI_DP_PerformanceInfo>(screen);
        info.tolvaLoadText = Txt(); screen.GetComponentInChildren<HDES_PI_DP_PerformanceInfo>().floatImage = Img();
        HDES_PI_DP_DriveTrainGear gears = Panel<HCOM_PI_DP_DriveTrainGear, HDES_PI_DP_DriveTrainGear>(screen);
        // There are six gear images, at indices 0 to 5; the gear test expects only the one at
        // index 4 to be active.
        gears.gearImages = Enumerable.Range(0, 6).Select(i => Img()).ToArray(); gears.programText = Txt(); gears.gearText = Txt();
        HDES_PI_DP_OtherElements others = Panel<HCOM_PI_DP_OtherElements, HDES_PI_DP_OtherElements>(screen);
        others.wheelImage = Img(); others.lockAccekeratorImage = Img();
        HDES_PI_DP_SteeringRetarder steering = Panel<HCOM_PI_DP_SteeringRetarder, HDES_PI_DP_SteeringRetarder>(screen);
        steering.steeringImage = Img(); steering.steeringDegreesText = Txt();
        // The screen, its panels and their descriptors are injected first, and only then is the
        // machine spawned, so the panels are in place before the vehicle exists.
        container.InjectGameObject(screen);
        container.Resolve<IVehicleService>().SpawnMainVehicle(machine);
        return screen;
    }

    /// <summary>
    /// Adds the panel component on a new child of the screen and returns the descriptor added
    /// beside it, which the tests fill and read.
    /// </summary>
    private static TDescriptor Panel<TPanel, TDescriptor>(GameObject screen) where TPanel : Component where TDescriptor : Component
    {
        GameObject panel = new GameObject("Panel"); panel.AddComponent<TPanel>();
        panel.transform.SetParent(screen.transform);
        return panel.AddComponent<TDescriptor>();
    }

    [Fact]
    public void PanelsShowTheWheelLoadersSpeedGearAndEngineAndTheDumpersLoad()
    {
        // Machine 0 is the wheel loader driven below; the four texts are read together at the end.
        HDES_PI_DP_DisplayScreen display = Hud(0).GetComponentInChildren<HDES_PI_DP_DisplayScreen>();
        TextMeshProUGUI[] texts = { display.velocityText, display.fakeWorkHoursText, display.gearText1, display.gearText2 };
        Host.Frame();
        // One frame after the spawn, the speed and hours texts are still empty.
        Assert.Equal(("", ""), (display.velocityText.text, display.fakeWorkHoursText.text));
        Host.Play(2.5f, KeyCode.I);
        Host.Frame(KeyCode.F);
        Host.Frame(KeyCode.E);
        Host.Frame(KeyCode.W);
        // The stand-in does not integrate: the 36 t chassis is given the 3.5 m/s that the drive would give it.
        Object.FindAnyObjectByType<WheelLoaderDriveTrain>().transform.Find("Chassis").GetComponent<RigidBody>().Native.addForce(new agx.Vec3(0, 0, 6.3e6));
        Host.Frame(KeyCode.W);
        // The expected 12.6 is the 3.5 m/s from the comment above, in km/h: 3.5 × 3.6 = 12.6.
        Assert.Equal(new[] { "12.6", "1508.2", "2", "F" }, texts.Select(t => t.text));

        // A second screen, on machine 1, the dumper of the test name; Keypad2 and then two more
        // frames bring its load text to the asserted value.
        HDES_PI_DP_PerformanceInfo info = Hud(1).GetComponentInChildren<HDES_PI_DP_PerformanceInfo>();
        Host.Frame(KeyCode.Keypad2);
        Host.Frames(2);
        Assert.Equal("LOADED 50.00%", info.tolvaLoadText.text);
    }

    [Fact]
    public void TransmissionTemperatureNeedleStartsWhenTheVehicleComesAfterTheScreen()
    {
        // Unlike Hud, the screen is injected and runs a frame before any vehicle exists, which is
        // the order the test name describes.
        DiContainer container = Issue4WheelLoaderTests.Scene("test_scene").Container;
        GameObject screen = new GameObject("Screen"); screen.AddComponent<HScreen>();
        HDES_PI_DP_TransmTemp temp = Panel<HCOM_PI_DP_TransmTemp, HDES_PI_DP_TransmTemp>(screen);
        // MinAngle is 40, and the assert wants the pivot's z angle in 39.8–40 after 2 s, at or
        // just under that end; a pivot left untouched would stay at 0.
        temp.transmTempNeedle = new AbstractHComponentDescriptor.Needle { Pivot = new GameObject("Pivot").transform, MinAngle = 40f };
        container.InjectGameObject(screen);
        Host.Frame();
        container.Resolve<IVehicleService>().SpawnMainVehicle(0);
        Host.Play(2f);
        Assert.InRange(temp.transmTempNeedle.Pivot.localEulerAngles.z, 39.8f, 40f);
    }

    [Fact]
    public void PanelsShowTheWheelLoadersGearsSteerThrottleLockParkingBrakeAndFloatingMode()
    {
        GameObject screen = Hud(0);
        HDES_PI_DP_DriveTrainGear gears = screen.GetComponentInChildren<HDES_PI_DP_DriveTrainGear>();
        HDES_PI_DP_OtherElements others = screen.GetComponentInChildren<HDES_PI_DP_OtherElements>();
        Host.Play(2.5f, KeyCode.I);
        Host.Frame(KeyCode.F);
        Host.Frame(KeyCode.E);
        Host.Frame(KeyCode.T);
        Host.Frame(KeyCode.G);
        Host.Frames(2, KeyCode.Space, KeyCode.A);
        // Of the six gear images, only the one at index 4 is shown; the other panels' images are
        // checked through their GameObjects' active flags.
        Assert.Equal(new[] { 4 }, Enumerable.Range(0, 6).Where(i => gears.gearImages[i].gameObject.activeSelf));
        Assert.Equal(("0", "2", "1.00"), (gears.programText.text, gears.gearText.text, screen.GetComponentInChildren<HDES_PI_DP_SteeringRetarder>().steeringDegreesText.text));
        Assert.True(others.wheelImage.gameObject.activeSelf && others.lockAccekeratorImage.gameObject.activeSelf);
        Assert.True(screen.GetComponentInChildren<HDES_PI_DP_PerformanceInfo>().floatImage.gameObject.activeSelf);
    }
}
