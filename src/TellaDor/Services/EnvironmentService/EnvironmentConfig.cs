/*
 * Holds the last weather and intensity set through the environment service, both starting at their
 * enums' default (zero) values.
 */
using TellaDor.Interface.Scenography;

namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentConfig
    {
        public EnvironmentParams.TWeather CurrentWeather { get; set; }

        public EnvironmentParams.TIntensity CurrentIntensity { get; set; }
    }
}
