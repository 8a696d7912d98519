/*
 * Tells whether a vehicle's kickstand is currently mounted.
 */
namespace VehicleDynamics
{
    public interface IKickstand
    {
        bool IsMounted { get; }
    }
}
