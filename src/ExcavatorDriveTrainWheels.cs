using VehicleDynamics;

/// <summary>
/// The excavator's travel drive: its engine, made from its parameters, drives the excavator gearbox's gear in
/// one power line; the hydrostatic drive has no clutch.
/// </summary>
public class ExcavatorDriveTrainWheels : MachineDriveTrain
{
    private ExcavatorGearBox _gearBox;

    protected override object[] InitializeGearBox()
    {
        _gearBox = GetComponent<ExcavatorGearBox>();
        _gearBox.Initialize();
        return new object[] { _gearBox.AGXgear };
    }

    public override void SetClutch(bool enabler)
    {
    }
}
