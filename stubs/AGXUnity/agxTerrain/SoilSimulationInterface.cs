// Stand-in for AGX Dynamics (agxTerrain.SoilSimulationInterface): creates a terrain's soil particles.
using agx.Physics;

namespace agxTerrain
{
    public class SoilSimulationInterface
    {
        private readonly GranularBodySystem _granularBodySystem = new GranularBodySystem();

        public GranularBodyPtr createSoilParticle() => _granularBodySystem.Create();

        public GranularBodySystem getGranularBodySystem() => _granularBodySystem;

        public void addCollisionGroup(uint group)
        {
        }
    }
}
