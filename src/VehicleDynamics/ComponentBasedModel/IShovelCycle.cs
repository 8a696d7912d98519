/*
 * Empty interface for a shovel cycle; it declares no members.
 */
namespace VehicleDynamics.ComponentBasedModel
{
    public interface IShovelCycle
    {
    }
}
