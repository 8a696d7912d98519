// Stand-in for AGX Dynamics (agx.AffineMatrix4x4): a rotation and a translation.
namespace agx
{
    public class AffineMatrix4x4
    {
        private readonly Quat _rotate;
        private readonly Vec3 _translate;

        public AffineMatrix4x4(Quat q, Vec3 translation)
        {
            _rotate = q;
            _translate = translation;
        }

        public Vec3 getTranslate() => _translate;
    }
}
