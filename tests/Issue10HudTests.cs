// Issue 10's HUD panels: a screen initialises each panel with its descriptor; telemetry values are set before frames are played.
using System;
using System.Linq;
using TellaDor.HUD;
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Xunit;
using Zenject;
using static TellaDor.Services.Telemetry.TelemetryId;

[Collection("Scene")]
public class Issue10HudTests
{
    private ITelemetryService _telemetry;

    private DiContainer _container;

    // The example's scene context, then a screen holding the panel and its descriptor, injected through the context.
    private TDescriptor Panel<TPanel, TDescriptor>(Action<TDescriptor> describe, params (TelemetryId, float)[] values)
        where TPanel : GenericPanelHandlerPI where TDescriptor : AbstractHComponentDescriptor
    {
        _container = Issue4WheelLoaderTests.Scene("test_scene").Container;
        GameObject screen = new GameObject("Screen", typeof(HScreen));
        GameObject panel = new GameObject("Panel");
        panel.transform.SetParent(screen.transform);
        TDescriptor descriptor = panel.AddComponent<TDescriptor>();
        describe(descriptor);
        panel.AddComponent<TPanel>();
        _container.InjectGameObject(screen);
        _telemetry = _container.Resolve<ITelemetryService>();
        Set(values);
        return descriptor;
    }

    private void Set(params (TelemetryId id, float value)[] values)
    {
        foreach ((TelemetryId id, float value) in values)
            _telemetry.SetValue(id, value);
    }

    private static Image Img() => new GameObject("Image").AddComponent<Image>();

    private static Image[] Imgs(int count) => Enumerable.Range(0, count).Select(i => Img()).ToArray();

    private static TextMeshProUGUI Txt() => new GameObject("Text").AddComponent<TextMeshProUGUI>();

    private static int[] Shown(Image[] images) => Enumerable.Range(0, images.Length).Where(i => images[i].gameObject.activeSelf).ToArray();

    [Fact]
    public void DisplayScreenPlaysTheStartAnimationThenShowsVelocityHourAndGearsAndKeyOffClearsThem()
    {
        HDES_PI_DP_DisplayScreen d = Panel<HCOM_PI_DP_DisplayScreen, HDES_PI_DP_DisplayScreen>(x =>
        {
            x.velocityText = Txt(); x.fakeWorkHoursText = Txt(); x.gearText1 = Txt(); x.gearText2 = Txt(); x.hourText = Txt();
        }, (IgnitionKey, 0), (Velocity, 0));
        TextMeshProUGUI[] texts = { d.velocityText, d.fakeWorkHoursText, d.gearText1, d.gearText2, d.hourText };
        Host.Frame();
        Assert.Equal(new[] { "888.8", "88888.8", "8", "8", "" }, texts.Select(t => t.text));
        Host.Play(2.1f);
        Assert.Equal("1508.2", d.fakeWorkHoursText.text);
        Set((Velocity, 12.34f), (CurrentDaytimeHour, 14), (AutomaticMode, 4), (ManualGear, 3));
        Host.Frames(2);
        Assert.Equal(new[] { "12.3", "1508.2", "3", "F", "14" }, texts.Select(t => t.text));
        Set((IgnitionKey, -1));
        Host.Frame();
        Assert.All(texts, t => Assert.Equal("", t.text));
    }

    [Fact]
    public void DriveTrainGearShowsTheAutomaticGearImageOnlyAndThePreselectedAndManualGears()
    {
        HDES_PI_DP_DriveTrainGear d = Panel<HCOM_PI_DP_DriveTrainGear, HDES_PI_DP_DriveTrainGear>(x =>
        {
            x.gearImages = Imgs(6); x.programText = Txt(); x.gearText = Txt();
        }, (AutomaticGear, 1), (PreselectedGear, 2), (ManualGear, 3));
        Host.Frame();
        Assert.Equal(new[] { 5 }, Shown(d.gearImages));
        Assert.Equal(("2", "3"), (d.programText.text, d.gearText.text));
        Set((AutomaticGear, 5));
        Host.Frame();
        Assert.Equal(new[] { 0 }, Shown(d.gearImages));
    }

    [Fact]
    public void OtherElementsIndicatorsFollowTheirTelemetryAndTheDumpStatusPicksTheTopBoxImage()
    {
        HDES_PI_DP_OtherElements d = Panel<HCOM_PI_DP_OtherElements, HDES_PI_DP_OtherElements>(x =>
        {
            x.wheelImage = Img(); x.retarderImage = Img(); x.lockAccekeratorImage = Img(); x.topBoxImages = Imgs(5);
        }, (IgnitionKey, 0), (HandBrake, 1), (AutoRetarderMode, 0), (LockedThrottle, 1), (DumpStatus, 2));
        Host.Frame();
        Assert.Equal((true, false, true), (d.wheelImage.gameObject.activeSelf, d.retarderImage.gameObject.activeSelf, d.lockAccekeratorImage.gameObject.activeSelf));
        Assert.Equal(new[] { 0 }, Shown(d.topBoxImages));
        Set((IgnitionKey, 1), (HandBrake, 0), (AutoRetarderMode, 1));
        Host.Frame();
        Assert.Equal((false, true), (d.wheelImage.gameObject.activeSelf, d.retarderImage.gameObject.activeSelf));
        Assert.Equal(new[] { 2 }, Shown(d.topBoxImages));
        Set((IgnitionKey, -1));
        Host.Frame();
        Assert.False(d.retarderImage.gameObject.activeSelf || d.lockAccekeratorImage.gameObject.activeSelf);
    }

    [Fact]
    public void PerformanceInfoShowsTheDumpImagesTolvaDegreesLoadAndGroundInclination()
    {
        HDES_PI_DP_PerformanceInfo d = Panel<HCOM_PI_DP_PerformanceInfo, HDES_PI_DP_PerformanceInfo>(x =>
        {
            x.lockImage = Img(); x.floatImage = Img(); x.upImage = Img(); x.downImage = Img();
            x.tolvaDegreesText = Txt(); x.tolvaLoadText = Txt(); x.groundInclinationText = Txt();
        }, (DumpUp, 1), (DumpDown, 0), (DumpFixed, 1), (FloatingMode, 1), (DumpPosition, 0.25f), (CurrentLoadingPercent, 75), (Pitching, 3.5f));
        Host.Frame();
        Assert.Equal(new[] { true, false, true, true }, new[] { d.upImage, d.downImage, d.lockImage, d.floatImage }.Select(i => i.gameObject.activeSelf));
        Assert.Equal(("25.00º", "LOADED 75.00%", "3.50%"), (d.tolvaDegreesText.text, d.tolvaLoadText.text, d.groundInclinationText.text));
        Set((DumpUp, 0), (DumpDown, 1));
        Host.Frame();
        Assert.Equal((false, true), (d.upImage.gameObject.activeSelf, d.downImage.gameObject.activeSelf));
    }

    [Fact]
    public void SteeringRetarderTurnsTheWheelImageAndShowsTheRetarderAndAutoRetarder()
    {
        HDES_PI_DP_SteeringRetarder d = Panel<HCOM_PI_DP_SteeringRetarder, HDES_PI_DP_SteeringRetarder>(x =>
        {
            x.steeringImage = Img(); x.steeringDegreesText = Txt(); x.retarderSlider = new GameObject().AddComponent<Slider>();
            x.retarderPercentageText = Txt(); x.autoRetarderText = Txt(); x.maxValueRot = 90f;
        }, (SteerPosition, 0.5f), (ManualRetarder, 0.3f), (AutoRetarderMode, 1));
        Host.Frame();
        Assert.Equal(315f, d.steeringImage.transform.eulerAngles.z, 2);
        Assert.Equal(("0.50", 0.3f, "30.00%", "ON"), (d.steeringDegreesText.text, d.retarderSlider.value, d.retarderPercentageText.text, d.autoRetarderText.text));
        Set((AutoRetarderMode, 0));
        Host.Frame();
        Assert.Equal("OFF", d.autoRetarderText.text);
    }

    [Fact]
    public void TransmTempNeedleTurnsTowardsTheOilTemperatureWhileTheEngineRunsInBoundsOrReversed()
    {
        HDES_PI_DP_TransmTemp d = Panel<HCOM_PI_DP_TransmTemp, HDES_PI_DP_TransmTemp>(x =>
        {
            x.transmTempNeedle = new AbstractHComponentDescriptor.Needle { Pivot = new GameObject("Pivot").transform, MaxValue = 120f, MaxAngle = 270f };
        }, (IgnitionKey, 0), (EngineRunning, 0));
        IVehicleService vehicles = _container.Resolve<IVehicleService>();
        vehicles.SpawnMainVehicle(0);
        Transform pivot = d.transmTempNeedle.Pivot;
        Host.Frame();
        Set((TransmissionOilTemperature, 90f));
        Host.Frames(5);
        Assert.Equal(0f, pivot.localEulerAngles.z);
        vehicles.RemoteStaticInfo.HudData.keepGasolineAngleInBounds = true;
        Set((EngineRunning, 1));
        Host.Frame();
        Assert.InRange(pivot.localEulerAngles.z, 202.6f, 359f);
        Host.Play(3f);
        Assert.Equal(202.5f, pivot.localEulerAngles.z, 0.15f);
        vehicles.RemoteStaticInfo.HudData.keepGasolineAngleInBounds = false;
        Set((TransmissionOilTemperature, 30f));
        Host.Frame();
        Assert.InRange(pivot.localEulerAngles.z, 67.6f, 202.4f);
        Host.Play(3f);
        Assert.Equal(67.5f, pivot.localEulerAngles.z, 0.15f);
    }
}
