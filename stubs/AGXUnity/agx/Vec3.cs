// Stand-in for AGX Dynamics (agx.Vec3): a 3D vector in AGX's handedness.
using System;

namespace agx
{
    public class Vec3
    {
        private readonly double _x;
        private readonly double _y;
        private readonly double _z;

        public Vec3(double x, double y, double z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        public double x() => _x;
        public double y() => _y;
        public double z() => _z;

        public double length() => Math.Sqrt(_x * _x + _y * _y + _z * _z);

        public static Vec3 operator +(Vec3 a, Vec3 b) => new Vec3(a._x + b._x, a._y + b._y, a._z + b._z);
        public static Vec3 operator -(Vec3 a, Vec3 b) => new Vec3(a._x - b._x, a._y - b._y, a._z - b._z);
        public static Vec3 operator *(Vec3 a, double d) => new Vec3(a._x * d, a._y * d, a._z * d);
    }
}
