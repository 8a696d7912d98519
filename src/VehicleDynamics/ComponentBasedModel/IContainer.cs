/*
 * Gives a machine's vehicle components by type; ComponentWriter also searches nested containers
 * through it.
 */
namespace VehicleDynamics.ComponentBasedModel
{
    public interface IContainer
    {
        T GetVehicleComponent<T>() where T : class;

        T[] GetVehicleComponents<T>() where T : class;
    }
}
