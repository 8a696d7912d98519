/*
 * The mode is fixed at construction, and each query compares it with one Kind, so exactly one of
 * the three queries returns true.
 */
namespace TellaDor.SimulatorModes
{
    // The mode the simulator runs in: simulation, instructor or replay.
    public class SimulatorMode : ISimulatorModes
    {
        public enum Kind
        {
            Simulation,
            Instructor,
            Replay
        }

        public SimulatorMode(Kind current)
        {
            Current = current;
        }

        /// <summary>
        /// Get-only, so the mode cannot change after construction.
        /// </summary>
        public Kind Current { get; }

        public bool IsSimulationMode() => Current == Kind.Simulation;

        public bool IsInstructorMode() => Current == Kind.Instructor;

        public bool IsReplayMode() => Current == Kind.Replay;
    }
}
