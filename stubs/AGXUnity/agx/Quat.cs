// Stand-in for AGX Dynamics (agx.Quat): a rotation in AGX's handedness, kept as given.
namespace agx
{
    public class Quat
    {
        private readonly double _x;
        private readonly double _y;
        private readonly double _z;
        private readonly double _w;

        public Quat(double x, double y, double z, double w)
        {
            _x = x;
            _y = y;
            _z = z;
            _w = w;
        }
    }
}
