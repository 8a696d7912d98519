/*
 * Exposes brake state as plain settable properties to satisfy IXEBrakes, with no logic of its own.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

public class XEBrakes : BaseVehicleComponent, VehicleDynamics.IXEBrakes
{
    public float NormalizedBrake { get; set; }
    public bool ParkingBrake { get; set; }
    public float Effectiveness { get; set; }
}
