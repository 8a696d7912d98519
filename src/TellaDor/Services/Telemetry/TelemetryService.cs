using System.Collections.Generic;

namespace TellaDor.Services.Telemetry
{
    public interface ITelemetryService
    {
        bool TryGetValue(TelemetryId id, out float value);

        void SetValue(TelemetryId id, float value);
    }

    // Keeps the latest value published for each telemetry id.
    public class TelemetryService : ITelemetryService
    {
        private readonly Dictionary<TelemetryId, float> _values = new Dictionary<TelemetryId, float>();

        public bool TryGetValue(TelemetryId id, out float value)
        {
            return _values.TryGetValue(id, out value);
        }

        public void SetValue(TelemetryId id, float value)
        {
            _values[id] = value;
        }
    }
}
