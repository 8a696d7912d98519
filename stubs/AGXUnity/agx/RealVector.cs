// Stand-in for AGX Dynamics (agx.RealVector): a list of reals.
using System.Collections.Generic;

namespace agx
{
    public class RealVector : List<double>
    {
    }
}
