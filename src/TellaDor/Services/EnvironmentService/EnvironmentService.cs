/*
 * Keeps the current weather and intensity in one EnvironmentConfig and raises a matching event on
 * each change. Only SetWeather can make the service ready; an intensity set earlier is stored and
 * announced but leaves IsServiceReady false.
 */
using System;
using TellaDor.Interface.Scenography;

namespace TellaDor.Services.EnvironmentService
{
    // The scene's weather; ready once the weather is first set.
    public class EnvironmentService : IEnvironmentService
    {
        public EnvironmentConfig EnvironmentConfig { get; } = new EnvironmentConfig();

        public bool IsServiceReady { get; private set; }

        public event Action<IService> OnServiceReady;

        public event Action<EnvironmentParams.TWeather> OnWeather;

        public event Action<EnvironmentParams.TIntensity> OnIntensity;

        public void SetWeather(EnvironmentParams.TWeather weather)
        {
            EnvironmentConfig.CurrentWeather = weather;
            // Weather listeners hear the first weather before OnServiceReady fires.
            OnWeather?.Invoke(weather);
            // This guard makes OnServiceReady fire once, on the first weather only.
            if (!IsServiceReady)
            {
                IsServiceReady = true;
                OnServiceReady?.Invoke(this);
            }
        }

        public void SetIntensity(EnvironmentParams.TIntensity intensity)
        {
            EnvironmentConfig.CurrentIntensity = intensity;
            OnIntensity?.Invoke(intensity);
        }
    }
}
