// Stand-in for AGX Dynamics (agxPowerLine.PowerLine): the container of a drive train: keeps the units added
// to it, in the order of the power flow.
using System.Collections.Generic;

namespace agxPowerLine
{
    public class PowerLine
    {
        private readonly List<object> _units = new List<object>();

        public bool add(object unit)
        {
            _units.Add(unit);
            return true;
        }
    }
}
