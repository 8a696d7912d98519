/*
 * Empty interface for off-road use; it declares no members.
 */
namespace VehicleDynamics
{
    public interface IOffroad
    {
    }
}
