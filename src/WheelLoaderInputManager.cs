/*
 * Routes input from a mock wheel-loader input source to the drivetrain, controller, gearbox,
 * throttle and brakes. Discrete actions such as gear shifts, throttle lock, floating mode and the
 * kickout features arrive as events, which are subscribed in Start and removed in OnDestroy.
 * Continuous values are copied every frame in Update while external inputs are enabled. Every
 * component is fetched once in Start with GetComponent, so all of them must sit on this same
 * GameObject.
 */
using System;
using Mock;
using UnityEngine;


public class WheelLoaderInputManager : MonoBehaviour
{
    private MockWheelLoaderInput wheelLoaderInput;
    private WheelLoaderDriveTrain wheelLoaderDriveTrain;
    private VehicleDynamics.AGX.WheelLoaderController wheelLoaderController;
    private VehicleDynamics.XEGearBox gearBox;
    private XEThrottle throttle;
    private XEBrakes brakes;

    // Start is called before the first frame update
    void Start()
    {
        wheelLoaderInput = GetComponent<MockWheelLoaderInput>();
        wheelLoaderDriveTrain = GetComponent<WheelLoaderDriveTrain>();
        wheelLoaderController = GetComponent<VehicleDynamics.AGX.WheelLoaderController>();

        gearBox = GetComponent<VehicleDynamics.XEGearBox>();
        throttle = GetComponent<XEThrottle>();
        brakes = GetComponent<XEBrakes>();

        //Suscriptions
        wheelLoaderInput.EventGearUp += GearUp;
        wheelLoaderInput.EventGearDown += GearDown;
        wheelLoaderInput.EventLeverGearShift += LeverGearShift;
        wheelLoaderInput.EventProgressiveGearUp += ProgressiveGearUp;
        wheelLoaderInput.EventProgressiveGearDown += ProgressiveGearDown;

        wheelLoaderInput.EventToogleThrottleLocked += ToogleThrottleLocked;
        wheelLoaderInput.EventFloatingModeEnableToogle += ToogleFloatingMode;

        //Kickout boom
        wheelLoaderInput.EventKickoutBoomButtonToogle += KickoutBoomButtonToogle;
        wheelLoaderInput.EventKickoutBoomSavePos += KickoutBoomSavePos;
        wheelLoaderInput.EventKickoutBoomTopModeActive += KickoutBoomTopModeActive;
        wheelLoaderInput.EventKickoutBoomBottomModeActive += KickoutBoomBottomModeActive;

        //Kickout bucket
        wheelLoaderInput.EventKickoutBucketButtonToogle += KickoutBucketButtonToogle;
        wheelLoaderInput.EventKickoutBucketSavePos += KickoutBucketSavePos;
        wheelLoaderInput.EventKickoutBucketTopModeActive += KickoutBucketTopModeActive;
        wheelLoaderInput.EventKickoutBucketBottomModeActive += KickoutBucketBottomModeActive;
    }

    void Update()
    {
        // Axis and switch values are pushed only while externalInputsEnabled is set, but the
        // event-driven actions still fire regardless of it.
        if (wheelLoaderInput.externalInputsEnabled)
        {
            // Throttle, brake, steer, clutch, bucket and boom values are passed through unchanged,
            // with no scaling or dead zone applied here.
            UpdateIgnition();
            UpdateThrottle();
            UpdateSteer();
            UpdateClutch();
            UpdateBrakes();
            UpdateBucket();
            UpdateBoom();
            UpdateParking();
        }
    }

    private void UpdateIgnition()
    {
        // Ignition only starts the engine, and releasing it does not stop an engine that is
        // already running.
        if (wheelLoaderInput.Ignition && !wheelLoaderDriveTrain.IsEngineStarted())
        {
            wheelLoaderDriveTrain.StartEngine(true);
        }
    }

    private void UpdateThrottle()
    {
        throttle.NormalizedThrottle = wheelLoaderInput.Throttle;
    }
    private void UpdateBrakes()
    {
        // Only the front-brake input drives the brake value.
        brakes.NormalizedBrake = wheelLoaderInput.FrontBrake;
    }

    private void UpdateSteer()
    {
        wheelLoaderController.SetSteer(wheelLoaderInput.Steer);
    }

    private void UpdateClutch()
    {
        wheelLoaderDriveTrain.SetClutch(wheelLoaderInput.Clutch);
    }

    private void UpdateBucket()
    {
        wheelLoaderController.SetBucket(wheelLoaderInput.Bucket);
    }

    private void UpdateBoom()
    {
        wheelLoaderController.SetBoom(wheelLoaderInput.Boom);
    }

    private void UpdateParking()
    {
        // The parking brake follows the input state every frame rather than toggling.
        brakes.ParkingBrake = wheelLoaderInput.Parking;
    }

    /// <summary>
    /// GearUp and GearDown are public, so they can be called directly as well as through the input
    /// events.
    /// </summary>
    public void GearUp()
    {
        gearBox.GearUp();
    }

    public void GearDown()
    {
        gearBox.GearDown();
    }

    private void ProgressiveGearDown()
    {
        gearBox.ProgressiveGearDown();
    }

    private void ProgressiveGearUp()
    {
        gearBox.ProgressiveGearUp();
    }

    private void LeverGearShift(VehicleDynamics.XEGearBox.LeverGears gear)
    {
        // Each lever position R, N or F selects the gearbox mode of the same letter, and any other
        // value leaves the gear unchanged.
        switch (gear)
        {
            case VehicleDynamics.XEGearBox.LeverGears.R:
                gearBox.SetRMode();
                break;
            case VehicleDynamics.XEGearBox.LeverGears.N:
                gearBox.SetNMode();
                break;
            case VehicleDynamics.XEGearBox.LeverGears.F:
                gearBox.SetFMode();
                break;
        }
    }

    private void ToogleThrottleLocked()
    {
        // Toggles by reading the current lock state, so two events in the same frame cancel each
        // other out.
        if (throttle.IsThrottleLocked)
        {
            throttle.UnlockThrottle();
        }
        else
        {
            throttle.LockThrottle();
        }
    }

    //Toogle floating mode
    private void ToogleFloatingMode()
    {
        // Floating mode is flipped from the controller's current state, not from any state stored
        // here.
        bool floatingModeEnable = !wheelLoaderController.IsFloatingModeEnabled();
        wheelLoaderController.FloatingModeEnabled(floatingModeEnable);
    }

    //Kickout boom
    private void KickoutBoomButtonToogle()
    {
        // The kickout button states are toggled the same way, by negating the controller's current
        // flag, here for the boom and below for the bucket.
        wheelLoaderController.SetKickoutBoomButtonActive(!wheelLoaderController.KickoutBoomButtonActive);
    }

    private void KickoutBoomTopModeActive()
    {
        wheelLoaderController.ActivateKickoutBoomTopOrFloatingMode();
    }

    private void KickoutBoomBottomModeActive()
    {
        wheelLoaderController.ActivateKickoutBoomBottomMode();
    }

    private void KickoutBoomSavePos()
    {
        wheelLoaderController.SaveKickoutBoomPos();
    }

    //Kickout bucket
    private void KickoutBucketButtonToogle()
    {
        wheelLoaderController.SetKickoutBucketButtonActive(!wheelLoaderController.KickoutBucketButtonActive);
    }

    private void KickoutBucketTopModeActive()
    {
        wheelLoaderController.ActivateKickoutBucketTopOrFloatingMode();
    }

    private void KickoutBucketBottomModeActive()
    {
        wheelLoaderController.ActivateKickoutBucketBottomMode();
    }

    private void KickoutBucketSavePos()
    {
        wheelLoaderController.SaveKickoutBucketPos();
    }

    private void OnDestroy()
    {
        // Unsubscribing mirrors Start handler for handler. Any exception, such as one from
        // wheelLoaderInput never having been found, is caught and printed so that destruction
        // continues.
        try
        {
            //Suscriptions
            wheelLoaderInput.EventGearUp -= GearUp;
            wheelLoaderInput.EventGearDown -= GearDown;
            wheelLoaderInput.EventLeverGearShift -= LeverGearShift;
            wheelLoaderInput.EventProgressiveGearUp -= ProgressiveGearUp;
            wheelLoaderInput.EventProgressiveGearDown -= ProgressiveGearDown;

            wheelLoaderInput.EventToogleThrottleLocked -= ToogleThrottleLocked;
            wheelLoaderInput.EventFloatingModeEnableToogle -= ToogleFloatingMode;

            //Kickout boom
            wheelLoaderInput.EventKickoutBoomButtonToogle -= KickoutBoomButtonToogle;
            wheelLoaderInput.EventKickoutBoomSavePos -= KickoutBoomSavePos;
            wheelLoaderInput.EventKickoutBoomTopModeActive -= KickoutBoomTopModeActive;
            wheelLoaderInput.EventKickoutBoomBottomModeActive -= KickoutBoomBottomModeActive;

            //Kickout bucket
            wheelLoaderInput.EventKickoutBucketButtonToogle -= KickoutBucketButtonToogle;
            wheelLoaderInput.EventKickoutBucketSavePos -= KickoutBucketSavePos;
            wheelLoaderInput.EventKickoutBucketTopModeActive -= KickoutBucketTopModeActive;
            wheelLoaderInput.EventKickoutBucketBottomModeActive -= KickoutBucketBottomModeActive;
        }
        catch (Exception e)
        {
            // Only the exception text is logged. Handlers removed before the failure stay removed,
            // and any later ones stay attached.
            print("WheelLoaderInputManager destroyed " + e);
        }
    }
}
