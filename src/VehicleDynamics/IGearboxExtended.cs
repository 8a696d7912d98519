namespace VehicleDynamics
{
    /// <summary>
    /// Gearbox built on an AGX gearbox and dry clutch (dumper, low profile).
    /// </summary>
    public interface IGearboxExtended : IGearbox
    {
        void Initialize();
        void SetAutomaticMode(GearboxAutomaticGear mode);
        void ClucthPressed();
        void ClucthReleased();
    }
}
