/*
 * Nests the weather kinds and their three intensity levels as enums.
 */
namespace TellaDor.Interface.Scenography
{
    public class EnvironmentParams
    {
        public enum TWeather
        {
            Clear,
            Cloudy,
            Rain
        }

        public enum TIntensity
        {
            Low,
            Medium,
            High
        }
    }
}
