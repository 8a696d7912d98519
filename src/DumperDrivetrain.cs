using VehicleDynamics;
using VehicleDynamics.AGX;

/// <summary>
/// The dumper's drive train: its engine, made from its parameters, drives the dumper gearbox's dry clutch and
/// AGX gearbox in one power line; the brake is taken from the dumper brakes each step.
/// </summary>
public class DumperDrivetrain : MachineDriveTrain
{
    private DumperGearBox _gearBox;
    private DumperBrakes _brakes;

    protected override object[] InitializeGearBox()
    {
        _gearBox = GetComponent<DumperGearBox>();
        _brakes = GetComponent<DumperBrakes>();
        _gearBox.Initialize();
        return new object[] { _gearBox.AGXDryClutch, _gearBox.AGXgearBox };
    }

    private void FixedUpdate()
    {
        SetBrake(_brakes.ParkingBrake ? 1f : _brakes.NormalizedBrake);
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
        return GetCurrentSpeed() / 3.6f;
    }
}
