/*
 * Asset of dumper brake tuning values: heating, cooling, retarder strength, RPM limits and
 * temperature thresholds. It is created from the asset menu.
 */
using UnityEngine;

/// <summary>
/// The menu entry reads TruckBrakesParametersScriptableObject, not the class name.
/// </summary>
[CreateAssetMenu(fileName = "Dumper Brakes Parameters", menuName = "ScriptableObject/TruckBrakesParametersScriptableObject", order = 1)]
public class DumperBrakesParametersScriptableObject : ScriptableObject
{
    public float brakeEngineForce = 0.2f;
    public float brakeHeatingCoefficient = 1f;
    public float brakeRedZonerMultiplier = 2f;
    public float brakeCoolingCoefficient = 1f;
    public float brakeRetarderModifier = 0.5f;
    public float coolingRPMReference = 2500f;
    public float minRPMForARC = 2200f;
    public float maxDifRPMForARC = 400f;
    public float atmosphereTemperature = 20f;
    public float minSlopeToHeatinBrakes = 3f;
    public float loadMultiplier = 1f;
    public float inclinationMultiplier = 1f;
    /// <summary>
    /// The default temperature bands rise in order: 90, 115, 124, then 150.
    /// </summary>
    public float tempBaja = 90f;
    public float tempNormal = 115f;
    public float tempCritical = 124;
    public float tempSuperCritical = 150;
    public float minSpeedToApplyBrakes = 1f;
}
