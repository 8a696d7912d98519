using agxDriveTrain;
using agxPowerLine;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;

/// <summary>
/// The dumper's drive train: its engine, made from its parameters, drives the dumper gearbox's dry clutch and
/// AGX gearbox in one power line; the brake is taken from the dumper brakes each step.
/// </summary>
public class DumperDrivetrain : CombustionEngineBase
{
    [SerializeField]
    private AGXUnity.RigidBody _chassis;

    private DumperGearBox _gearBox;
    private DumperBrakes _brakes;
    private float _brake;

    protected override bool Initialize()
    {
        _gearBox = GetComponent<DumperGearBox>();
        _brakes = GetComponent<DumperBrakes>();

        _combustionEngine = new CombustionEngine(_parameters.GetParameters());
        _gearBox.Initialize();
        _powerLine = new PowerLine();
        _powerLine.add(_combustionEngine);
        _powerLine.add(_gearBox.AGXDryClutch);
        _powerLine.add(_gearBox.AGXgearBox);
        foreach (AGXUnity.RigidBody body in GetComponentsInChildren<AGXUnity.RigidBody>())
        {
            body.GetInitialized<AGXUnity.RigidBody>();
        }
        CalculateMass();
        return true;
    }

    private void FixedUpdate()
    {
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

    public override void SetClutch(bool enabler)
    {
        if (enabler)
        {
            _gearBox.ClucthPressed();
        }
        else
        {
            _gearBox.ClucthReleased();
        }
    }

    public float GetRPMCombustionEngineAGX()
    {
        return (float)_combustionEngine.getRPM();
    }

    public float GetSpeedMeterPerSecond()
    {
        return _chassis ? (float)_chassis.Native.getVelocity().length() : 0f;
    }

    // km/h
    public override float GetCurrentSpeed()
    {
        return GetSpeedMeterPerSecond() * 3.6f;
    }
}
