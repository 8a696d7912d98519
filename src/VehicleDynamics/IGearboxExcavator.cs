/*
 * An excavator gearbox: an initialize call and a custom RPM reading.
 */
namespace VehicleDynamics
{
    public interface IGearboxExcavator
    {
        void Initialize();
        float GetCustomRPMs();
    }
}
