// Stand-in for AGX Dynamics (agxCollide.Geometry): the native side of an AGXUnity shape: uuid and name;
// the local transform set on it is not read back.
namespace agxCollide
{
    public class Geometry
    {
        internal readonly AGXUnity.Collide.Shape Shape;
        internal uint Id;
        private readonly agx.Uuid _uuid = new agx.Uuid();

        internal Geometry(AGXUnity.Collide.Shape shape)
        {
            Shape = shape;
        }

        public agx.Uuid getUuid() => _uuid;

        public string getName() => Shape.name;

        public void setLocalTransform(agx.AffineMatrix4x4 matrix)
        {
        }
    }
}
