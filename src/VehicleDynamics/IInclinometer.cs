/*
 * Empty interface for an inclinometer; it declares no members.
 */
namespace VehicleDynamics
{
    public interface IInclinometer
    {
    }
}
