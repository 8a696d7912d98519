// Stand-in for AGX Dynamics (agx.Physics.GranularBodyPtr): a soil particle, a point in AGX's handedness.
namespace agx.Physics
{
    public class GranularBodyPtr
    {
        internal readonly uint Id;
        private Vec3 _position = new Vec3(0, 0, 0);

        internal GranularBodyPtr(uint id)
        {
            Id = id;
        }

        public Vec3 getPosition() => _position;

        public void setPosition(Vec3 position) => _position = position;
    }
}
