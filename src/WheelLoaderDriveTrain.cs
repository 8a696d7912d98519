using agxDriveTrain;
using agxPowerLine;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// The wheel loader's drive train: its engine, made from its parameters, drives the XE gearbox's clutch and
/// gear in one power line; throttle and brake are taken from the XE throttle and brakes each step.
/// </summary>
public class WheelLoaderDriveTrain : VehicleDynamics.Ensemble.DriveTrainController
{
    [SerializeField]
    private AGXUnity.RigidBody _chassis;

    private XEGearBox _gearBox;
    private XEThrottle _throttle;
    private XEBrakes _brakes;
    private float _brake;

    protected override bool Initialize()
    {
        _gearBox = GetComponent<XEGearBox>();
        _throttle = GetComponent<XEThrottle>();
        _brakes = GetComponent<XEBrakes>();

        _combustionEngine = new CombustionEngine(_parameters.GetParameters());
        _gearBox.Initialize();
        _powerLine = new PowerLine();
        _powerLine.add(_combustionEngine);
        _powerLine.add(_gearBox.clutch);
        _powerLine.add(_gearBox.gear);
        foreach (AGXUnity.RigidBody body in GetComponentsInChildren<AGXUnity.RigidBody>())
        {
            body.GetInitialized<AGXUnity.RigidBody>();
        }
        CalculateMass();
        return true;
    }

    private void FixedUpdate()
    {
        SetThrottle(_throttle.NormalizedThrottle);
        SetBrake(_brakes.ParkingBrake ? 1f : _brakes.NormalizedBrake);
    }

    public override void SetBrake(float value)
    {
        _brake = value;
    }

    public override void SetThrottle(float throttle)
    {
        _combustionEngine.setThrottle(PowerTrainEnabled ? throttle : 0f);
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

    // km/h
    public override float GetCurrentSpeed()
    {
        return _chassis ? (float)_chassis.Native.getVelocity().length() * 3.6f : 0f;
    }

    public override bool IsGoingForward()
    {
        return _gearBox.leverGear != XEGearBox.LeverGears.R;
    }
}
