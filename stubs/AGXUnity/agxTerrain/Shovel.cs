// Stand-in for AGX Dynamics (agxTerrain.Shovel): the native side of a DeformableTerrainShovel: its body's
// boxes hold the particles it carries.
using AGXUnity.Collide;
using AGXUnity.Utils;

namespace agxTerrain
{
    public class Shovel
    {
        private readonly UnityEngine.Component _body;

        internal Shovel(UnityEngine.Component body)
        {
            _body = body;
        }

        internal bool Holds(agx.Physics.GranularBodyPtr particle) => Box.Contains(_body, particle.getPosition().ToHandedVector3());
    }
}
