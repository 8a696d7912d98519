namespace VehicleDynamics
{
    /// <summary>
    /// Positions of an automatic gearbox: reverse, neutral, drive.
    /// </summary>
    public enum GearboxAutomaticGear
    {
        R,
        N,
        D
    }
}
