// Stand-in for AGX Dynamics (agxTerrain.SoilParticleAggregate): the soil particles a shovel carries.
using System.Collections.Generic;
using agx.Physics;

namespace agxTerrain
{
    public class SoilParticleAggregate
    {
        private readonly List<GranularBodyPtr> _innerBodyParticles;

        internal SoilParticleAggregate(List<GranularBodyPtr> innerBodyParticles)
        {
            _innerBodyParticles = innerBodyParticles;
        }

        public List<GranularBodyPtr> getInnerBodyParticles() => _innerBodyParticles;
    }
}
