/*
 * Stores combustion engine figures as a Unity asset and turns them into an AGX
 * CombustionEngineParameters object on request.
 */
using UnityEngine;
using agxDriveTrain;

[CreateAssetMenu(fileName = "Combustion Engine Parameters", menuName = "ScriptableObject/CombustionParametersScriptableObject", order = 1)]
public class CombustionParametersScriptableObject : ScriptableObject
{
    [SerializeField]  private  double displacementeValue;
    [SerializeField]  private  double maxTorque;
    [SerializeField]  private  double maxTorqueRPM;
    [SerializeField]  private  double maxPower;
    [SerializeField]  private  double maxPowerRPM;
    [SerializeField]  private  double idleRPM;
    [SerializeField] private double crankShaftIntertia;

    public CombustionEngineParameters GetParameters()
    {
        // Starts from the library's bulldozer preset, so any preset field not overwritten below
        // keeps the preset's value.
        CombustionEngineParameters parameters = CombustionEngineParameters.CarterpillarBullDozer();
        parameters.displacementVolume = displacementeValue;
        parameters.maxTorque = maxTorque;
        parameters.maxTorqueRPM = maxTorqueRPM;
        parameters.maxPowerRPM = maxPowerRPM;
        parameters.maxPower = maxPower;
        parameters.idleRPM = idleRPM;
        parameters.crankShaftInertia = crankShaftIntertia;
        return parameters;
    }
}
