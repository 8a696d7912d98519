/*
 * Holds one value per key as object, replacing it on each write.
 */
using System.Collections.Generic;

namespace TellaDor.Services.Bus
{
    // Keeps the last value written per key.
    public class DataBusService : IDataBusService
    {
        private readonly Dictionary<DataBusKey, object> _values = new Dictionary<DataBusKey, object>();

        public void Write<T>(DataBusKey key, T value)
        {
            _values[key] = value;
        }

        public T Read<T>(DataBusKey key)
        {
            // A missing key reads as default(T); a stored value of another type throws on the
            // cast.
            return _values.TryGetValue(key, out object value) ? (T)value : default;
        }
    }
}
