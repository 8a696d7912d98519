using agxDriveTrain;
using agxPowerLine;
using UnityEngine;

/// <summary>
/// A machine's drive train: its engine, made from its parameters, drives its gearbox's units in one power line;
/// its speed is its chassis' speed.
/// </summary>
public abstract class MachineDriveTrain : CombustionEngineBase
{
    [SerializeField]
    private AGXUnity.RigidBody _chassis;

    private float _brake;

    // Initializes the gearbox and gives its units, in the order of the power flow after the engine.
    protected abstract object[] InitializeGearBox();

    protected override bool Initialize()
    {
        _combustionEngine = new CombustionEngine(_parameters.GetParameters());
        object[] gearBoxUnits = InitializeGearBox();
        _powerLine = new PowerLine();
        _powerLine.add(_combustionEngine);
        foreach (object unit in gearBoxUnits)
        {
            _powerLine.add(unit);
        }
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

    // km/h
    public override float GetCurrentSpeed()
    {
        return _chassis ? (float)_chassis.Native.getVelocity().length() * 3.6f : 0f;
    }
}
