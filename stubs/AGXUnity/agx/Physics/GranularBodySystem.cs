// Stand-in for AGX Dynamics (agx.Physics.GranularBodySystem): the soil particles of a terrain (ids unique
// across terrains).
using System.Collections.Generic;

namespace agx.Physics
{
    public class GranularBodySystem
    {
        private static uint _lastId;
        private readonly Dictionary<uint, GranularBodyPtr> _particles = new Dictionary<uint, GranularBodyPtr>();

        internal GranularBodyPtr Create()
        {
            GranularBodyPtr particle = new GranularBodyPtr(++_lastId);
            _particles.Add(particle.Id, particle);
            return particle;
        }

        public GranularBodyPtr getParticle(uint id) => _particles.GetValueOrDefault(id);

        public bool removeParticle(GranularBodyPtr particle) => particle != null && _particles.Remove(particle.Id);

        public List<GranularBodyPtr> getParticles() => new List<GranularBodyPtr>(_particles.Values);
    }
}
