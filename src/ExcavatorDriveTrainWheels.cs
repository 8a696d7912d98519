using agxDriveTrain;
using agxPowerLine;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// The excavator's travel drive: its engine, made from its parameters, drives the excavator gearbox's gear in
/// one power line; the hydrostatic drive has no clutch.
/// </summary>
public class ExcavatorDriveTrainWheels : CombustionEngineBase
{
    [SerializeField]
    private AGXUnity.RigidBody _chassis;

    private ExcavatorGearBox _gearBox;
    private float _brake;

    protected override bool Initialize()
    {
        _gearBox = GetComponent<ExcavatorGearBox>();

        _combustionEngine = new CombustionEngine(_parameters.GetParameters());
        _gearBox.Initialize();
        _powerLine = new PowerLine();
        _powerLine.add(_combustionEngine);
        _powerLine.add(_gearBox.AGXgear);
        foreach (AGXUnity.RigidBody body in GetComponentsInChildren<AGXUnity.RigidBody>())
        {
            body.GetInitialized<AGXUnity.RigidBody>();
        }
        CalculateMass();
        return true;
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
    }

    // km/h
    public override float GetCurrentSpeed()
    {
        return _chassis ? (float)_chassis.Native.getVelocity().length() * 3.6f : 0f;
    }
}
