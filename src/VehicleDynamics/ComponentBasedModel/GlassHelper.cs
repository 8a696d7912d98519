/*
 * The constructor gathers the distinct shared materials of the given renderers whose shader name
 * contains the given shader name. Every later call writes one float to all of them: OnWeather and
 * DisabledOnWeather set the rain property, and SetInteriorGlassState sets the interior one.
 * Because these are shared materials, each write reaches every renderer that uses them. Renderers
 * added after construction are not covered.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Interface.Scenography;
using TellaDor.Services.EnvironmentService;
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    // Sets the rain and the interior state on the glass materials of a vehicle (those of one glass shader).
    public abstract class GlassHelper
    {
        private readonly IEnvironmentService _environmentService;
        private readonly EnvironmentSetting _setting;
        private readonly Material[] _glassMaterials;
        private readonly string _rainProperty;
        private readonly string _interiorProperty;

        protected GlassHelper(IEnvironmentService environmentService, EnvironmentSetting setting, IEnumerable<Renderer> renderers,
            string shaderName, string rainProperty, string interiorProperty)
        {
            _environmentService = environmentService;
            _setting = setting;
            _glassMaterials = renderers.SelectMany(r => r.sharedMaterials)
                .Where(m => ObjectUtil.IsNotNull(m) && m.shader.name.Contains(shaderName)).Distinct().ToArray();
            _rainProperty = rainProperty;
            _interiorProperty = interiorProperty;
        }

        // False while the vehicle is under a roof.
        public bool RainFallAllowed { get; set; } = true;

        public void OnWeather(EnvironmentParams.TWeather weather)
        {
            bool raining = RainFallAllowed && weather == EnvironmentParams.TWeather.Rain;
            // The rain value is looked up in rainByIntensity by the current intensity's integer
            // value, so that array needs an entry for each intensity; no rain, or RainFallAllowed
            // false, gives 0.
            SetAll(_rainProperty, raining ? _setting.rainByIntensity[(int)_environmentService.EnvironmentConfig.CurrentIntensity] : 0f);
        }

        public void DisabledOnWeather()
        {
            SetAll(_rainProperty, 0f);
        }

        public void SetInteriorGlassState(GLASS_STATE glassState)
        {
            // Writes the enum's value: CLEAN 0, FOGGED 1, FROSTED 2.
            SetAll(_interiorProperty, (float)glassState);
        }

        private void SetAll(string property, float value)
        {
            foreach (Material material in _glassMaterials)
            {
                material.SetFloat(property, value);
            }
        }
    }
}
