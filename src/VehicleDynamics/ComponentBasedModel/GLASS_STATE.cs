namespace VehicleDynamics.ComponentBasedModel
{
    // The inside of the glass.
    public enum GLASS_STATE
    {
        CLEAN,
        FOGGED,
        FROSTED
    }
}
