// Stand-in for AGX Dynamics (agxTerrain.SoilSimulationInterface): creates a terrain's soil particles and
// keeps its soil collision groups.
using System.Collections.Generic;
using agx.Physics;

namespace agxTerrain
{
    public class SoilSimulationInterface
    {
        private readonly GranularBodySystem _granularBodySystem = new GranularBodySystem();
        private readonly HashSet<uint> _collisionGroups = new HashSet<uint>();

        public GranularBodyPtr createSoilParticle() => _granularBodySystem.Create();

        public GranularBodySystem getGranularBodySystem() => _granularBodySystem;

        public void addCollisionGroup(uint group) => _collisionGroups.Add(group);

        public bool hasCollisionGroup(uint group) => _collisionGroups.Contains(group);
    }
}
