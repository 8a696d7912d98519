/*
 * Empty interface for a gear preselector; it declares no members.
 */
namespace VehicleDynamics
{
    public interface IGearPreselector
    {
    }
}
