using VehicleDynamics;

/// <summary>
/// The wheel loader's drive train: its engine, made from its parameters, drives the XE gearbox's clutch and
/// gear in one power line; throttle and brake are taken from the XE throttle and brakes each step.
/// </summary>
public class WheelLoaderDriveTrain : VehicleDynamics.Ensemble.DriveTrainController
{
    private XEGearBox _gearBox;
    private XEThrottle _throttle;
    private XEBrakes _brakes;

    protected override object[] InitializeGearBox()
    {
        _gearBox = GetComponent<XEGearBox>();
        _throttle = GetComponent<XEThrottle>();
        _brakes = GetComponent<XEBrakes>();
        _gearBox.Initialize();
        return new object[] { _gearBox.clutch, _gearBox.gear };
    }

    private void FixedUpdate()
    {
        SetThrottle(_throttle.NormalizedThrottle);
        SetBrake(_brakes.ParkingBrake ? 1f : _brakes.NormalizedBrake);
    }

    // Pressing the clutch pedal disengages the gearbox's clutch; releasing it engages it again unless in neutral.
    public override void SetClutch(bool enabler)
    {
        if (enabler)
        {
            _gearBox.ClutchPressed();
        }
        else if (_gearBox.leverGear != XEGearBox.LeverGears.N)
        {
            _gearBox.ClutchReleased();
        }
    }

    public override bool IsGoingForward()
    {
        return _gearBox.leverGear != XEGearBox.LeverGears.R;
    }
}
