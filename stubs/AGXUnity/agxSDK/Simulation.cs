// Stand-in for AGX Dynamics (agxSDK.Simulation): the native simulation: its space and time step.
namespace agxSDK
{
    public class Simulation
    {
        private readonly agxCollide.Space _space = new agxCollide.Space();

        public agxCollide.Space getSpace() => _space;

        public double getTimeStep() => UnityEngine.Time.fixedDeltaTime;
    }
}
