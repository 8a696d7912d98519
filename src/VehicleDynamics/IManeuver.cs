/*
 * Empty interface for a maneuver; it declares no members.
 */
namespace VehicleDynamics
{
    public interface IManeuver
    {
    }
}
