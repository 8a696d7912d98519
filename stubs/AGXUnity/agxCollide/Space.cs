// Stand-in for AGX Dynamics (agxCollide.Space): the geometries of the simulation and, found each step,
// the particles lying inside a box geometry.
using System.Collections.Generic;
using agx.Physics;
using AGXUnity.Collide;
using AGXUnity.Utils;

namespace agxCollide
{
    public class Space
    {
        private readonly List<Geometry> _geometries = new List<Geometry>();
        private List<ParticleGeometryContact> _contacts = new List<ParticleGeometryContact>();

        internal void add(Geometry geometry)
        {
            geometry.Id = (uint)_geometries.Count;
            _geometries.Add(geometry);
        }

        public Geometry getGeometry(uint id) => _geometries[(int)id];

        public List<ParticleGeometryContact> getParticleGeometryContacts() => _contacts;

        internal void FindContacts(List<GranularBodyPtr> particles)
        {
            _contacts = new List<ParticleGeometryContact>();
            // Only box geometries and particle centres are tested here; AGX tests every shape type
            // against each particle's radius.
            foreach (Geometry geometry in _geometries)
                if (geometry.Shape is Box box && box)
                    foreach (GranularBodyPtr particle in particles)
                        if (box.Bounds.Contains(particle.getPosition().ToHandedVector3()))
                            _contacts.Add(new ParticleGeometryContact(particle.Id, geometry.Id));
        }
    }
}
