// Stand-in for AGX Dynamics (agx.Physics.ParticleGeometryContact): a particle lying inside a geometry.
namespace agx.Physics
{
    public class ParticleGeometryContact
    {
        private readonly uint _particleId;
        private readonly uint _geometryId;

        internal ParticleGeometryContact(uint particleId, uint geometryId)
        {
            _particleId = particleId;
            _geometryId = geometryId;
        }

        public uint getParticleId() => _particleId;

        public uint getGeometry() => _geometryId;
    }
}
