/*
 * Contract for the weather service: the current state lives in EnvironmentConfig, changes come
 * through the setters, and one event per setter lets listeners follow them.
 */
using System;
using TellaDor.Interface.Scenography;

namespace TellaDor.Services.EnvironmentService
{
    public interface IEnvironmentService : IService
    {
        EnvironmentConfig EnvironmentConfig { get; }

        event Action<EnvironmentParams.TWeather> OnWeather;

        event Action<EnvironmentParams.TIntensity> OnIntensity;

        void SetWeather(EnvironmentParams.TWeather weather);

        void SetIntensity(EnvironmentParams.TIntensity intensity);
    }
}
