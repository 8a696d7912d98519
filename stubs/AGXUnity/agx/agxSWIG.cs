// Stand-in for AGX Dynamics (agx.agxSWIG): AGX's free functions.
using System;

namespace agx
{
    public static class agxSWIG
    {
        public static double degreesToRadians(double angle) => angle * Math.PI / 180.0;
    }
}
