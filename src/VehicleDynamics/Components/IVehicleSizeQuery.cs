/*
 * Empty interface for querying vehicle size; it declares no members.
 */
namespace VehicleDynamics.Components
{
    public interface IVehicleSizeQuery
    {
    }
}
