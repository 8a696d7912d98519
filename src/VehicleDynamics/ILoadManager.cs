/*
 * Reports a machine's current load and its maximum load.
 */
namespace VehicleDynamics
{
    public interface ILoadManager
    {
        float GetCurrentLoad();
        float GetMaxLoad();
    }
}
