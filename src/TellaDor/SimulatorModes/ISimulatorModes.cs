/*
 * Queries which of the simulator's run modes is active.
 */
namespace TellaDor.SimulatorModes
{
    public interface ISimulatorModes
    {
        bool IsSimulationMode();

        bool IsInstructorMode();

        bool IsReplayMode();
    }
}
