// Stand-in for AGX Dynamics (agx.AffineMatrix4x4): made from a rotation and a translation, which
// nothing reads back.
namespace agx
{
    public class AffineMatrix4x4
    {
        public AffineMatrix4x4(Quat q, Vec3 translation)
        {
        }
    }
}
