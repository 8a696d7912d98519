/*
 * Empty interface for a mixer; it declares no members at all.
 */
namespace VehicleDynamics
{
    public interface IMixer
    {
    }
}
