// Stand-in for Vehicle Physics Pro (the data bus of VehiclePhysics.VehicleBase): an int value per channel
// and id; a value never set reads 0.
using System.Collections.Generic;

namespace VehiclePhysics
{
    public class DataBus
    {
        private readonly Dictionary<(int, int), int> _values = new Dictionary<(int, int), int>();

        public int Get(int channel, int id)
        {
            _values.TryGetValue((channel, id), out int value);
            return value;
        }

        public void Set(int channel, int id, int value)
        {
            _values[(channel, id)] = value;
        }
    }
}
