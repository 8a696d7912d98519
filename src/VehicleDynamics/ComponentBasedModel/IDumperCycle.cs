/*
 * Empty interface for a dumper cycle; it declares no members.
 */
namespace VehicleDynamics.ComponentBasedModel
{
    public interface IDumperCycle
    {
    }
}
