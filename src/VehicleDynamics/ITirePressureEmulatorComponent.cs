/*
 * Empty interface for a tire pressure emulator; declares no members.
 */
namespace VehicleDynamics
{
    public interface ITirePressureEmulatorComponent
    {
    }
}
