/*
 * Chooses a glass rendering helper from the shader names on the main vehicle mesh's materials,
 * then drives it from environment events. Weather and intensity changes reapply the current
 * weather, and a ceiling change toggles whether rain may fall on the glass. Shader detection is
 * stored in static state, so every instance shares the first result until a Shutdown clears the
 * flag. Services may already be ready or may become ready later, and Resolve handles both cases.
 */
using System;
using System.Text.RegularExpressions;
using TellaDor.Configuration;
using TellaDor.Interface.Scenography;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Vehicles;
using UnityEngine;
using VehiclePhysics;
using Zenject;
using Object = UnityEngine.Object;

namespace VehicleDynamics.ComponentBasedModel
{
	public class WindshieldComponent : BaseVehicleComponent, IWindshield
	{
		/// <summary>
		/// Chooses the helper class. An unset static property is SMK, which is the first member.
		/// </summary>
		public enum ShaderType
		{
			SMK,
			AMP,
			Windshield3
		}

		public static bool EnabledAmplify { get; private set; }
		public static ShaderType ShaderImpl { get; private set; }
		public GlassHelper GlassHelper => _glassHelper;

		public WindshieldConfig WindshieldConfig => _windshieldConfig;

		/// <summary>
		/// Each service is either handled at once if ready or hooked on its OnServiceReady event,
		/// so initialization code runs exactly once per service.
		/// </summary>
		[Inject]
		private void Resolve(IEnvironmentService environmentService, IVehicleService vehicleService,
			 IConfiguration configuration)
		{
			_environmentService = environmentService;
			_vehicleService = vehicleService;
			_setting = configuration.GetSetting<EnvironmentSetting>();
			if (_environmentService.IsServiceReady) {
				OnEnvironmentServiceReady(null);
			} else {
				_environmentService.OnServiceReady += OnEnvironmentServiceReady;
			}

			if (_vehicleService.IsServiceReady) {
				OnVehicleServiceReady(null);
			} else {
				_vehicleService.OnServiceReady += OnVehicleServiceReady;
			}
		}

		/// <summary>
		/// Subscribes to ceiling changes only when the main vehicle has a perception controller.
		/// Without one, rain permission is never changed here.
		/// </summary>
		private void OnVehicleServiceReady(TellaDor.Services.IService service)
		{
			if (_vehicleService.MainVehicle.PerceptionController == null) {
				return;
			}
			_vehiclePerceptionController = _vehicleService.MainVehicle.PerceptionController;
			_vehiclePerceptionController.OnCeilingChanged += OnCeilingChanged;
		}

		/// <summary>
		/// Under a ceiling, rain is disallowed. The weather is reapplied so the helper refreshes
		/// with the new permission.
		/// </summary>
		private void OnCeilingChanged(bool b)
		{
			_glassHelper.RainFallAllowed = !b;	
			OnWeather(_environmentService.EnvironmentConfig.CurrentWeather);
		}

		private void OnEnvironmentServiceReady(TellaDor.Services.IService service)
		{
			_environmentService.OnWeather += OnWeather;
			_environmentService.OnIntensity += OnIntensity;
			OnWeather(_environmentService.EnvironmentConfig.CurrentWeather);
		}

		/// <summary>
		/// Drops the helper, so later weather events are ignored by the null-conditional calls. It
		/// also clears the static detection flag so the next initialization scans materials again.
		/// </summary>
		public override void Shutdown()
		{
			_materialInitialized = false;
			_environmentService.OnWeather -= OnWeather;
			_environmentService.OnIntensity -= OnIntensity;
			if (_vehiclePerceptionController != null)
			{
				_vehiclePerceptionController.OnCeilingChanged -= OnCeilingChanged;
			}
			GlassHelper.DisabledOnWeather();
			_glassHelper = null;
		}

		public override void InjectDependencies(IContainer container)
		{
			_container = container;
		}

		/// <summary>
		/// Detection must run before the switch, because the switch reads the static ShaderImpl. If
		/// no material matches, the value stays as before, SMK by default.
		/// </summary>
		public override void InitWithDependencies()
		{
			if (_initialized)
			{
				return;
			}

			_vehicleSkinnedMesh = _vehicleService.MainVehicle.GetComponentInVehicle<VehicleMeshDescriptor>().mainSkinnedMesh;
			GetGlassMaterial(_vehicleSkinnedMesh);

			switch (ShaderImpl)
			{
				case ShaderType.SMK:
					_glassHelper = new SMKGlassHelper(_environmentService, gameObject, _vehicleSkinnedMesh, _setting);
					break;
				case ShaderType.AMP:
					_glassHelper = new CustomGlassHelper(_environmentService, gameObject, _vehicleSkinnedMesh, _setting);
					break;
				case ShaderType.Windshield3:
					_glassHelper = new WindshieldHelper(_environmentService, _vehicleSkinnedMesh, _setting, WindshieldConfig);
					break;
			}

			OnWeather(_environmentService.EnvironmentConfig.CurrentWeather);
			_initialized = true;
		}

		public override void OnUpdate()
		{
		}

		/// <summary>
		/// Forwards directly to the helper, so the component must be initialized first.
		/// </summary>
		public void SetInteriorGlassState(GLASS_STATE glassState)
		{
			GlassHelper.SetInteriorGlassState(glassState);
		}

		#region [Event]

		private void OnWeather(EnvironmentParams.TWeather weather)
		{
			GlassHelper?.OnWeather(weather);
		}

		/// <summary>
		/// The intensity value itself is not passed on. The helper receives the current weather
		/// again and is expected to read the rest from the environment.
		/// </summary>
		private void OnIntensity(EnvironmentParams.TIntensity value) 
		{
			GlassHelper?.OnWeather(_environmentService.EnvironmentConfig.CurrentWeather);
		}

		#endregion

		/// <summary>
		/// Returns the cached result once detection has succeeded. Otherwise it checks each
		/// material in order against three case-insensitive patterns. The first material matching
		/// any pattern sets ShaderImpl and ends the scan. Null materials are logged and skipped.
		/// </summary>
		public static bool GetGlassMaterial(SkinnedMeshRenderer meshRenderer)
		{
			if (_materialInitialized)
			{
				return _materialInitialized;
			}

			try {
				Regex rex = new Regex(RegularExpression, RegexOptions.IgnoreCase | RegexOptions.Singleline);
				Regex rexAmp = new Regex(RegularExpressionAmp, RegexOptions.IgnoreCase | RegexOptions.Singleline);
				Regex rexRainyGlass = new Regex(RegularExpressionRainyGlass, RegexOptions.IgnoreCase | RegexOptions.Singleline);
					
				foreach (Material m in meshRenderer.sharedMaterials) {
					if (ObjectUtil.IsNull(m))
					{
						Debug.LogError("Hay materiales nulos en " +  meshRenderer.name);
						continue;
					}

					// Patterns are checked SMKGlass, Glass, Windshield for each material. A shader
					// named "customshaders/vehicles/windshield_v2" matches only the third.
					if (rex.Match(m.shader.name).Success) {
						_materialInitialized = true;
						ShaderImpl = ShaderType.SMK;
						return _materialInitialized;
					} else if (rexAmp.Match(m.shader.name).Success) {
						_materialInitialized = true;
						ShaderImpl = ShaderType.AMP;
						return _materialInitialized;
					} else if (rexRainyGlass.Match(m.shader.name).Success) {
						_materialInitialized = true;
						ShaderImpl = ShaderType.Windshield3;
						return _materialInitialized;
					}
				}
				// False when no material matched, in which case ShaderImpl is left unchanged.
				return _materialInitialized;
			} catch (Exception e) {
				// The exception is logged with the renderer as context and then rethrown to the
				// caller.
				Debug.LogException(e, meshRenderer);
				throw;
			}
		}

		#region [Variables]

		public WindshieldConfig _windshieldConfig;
		/// <summary>
		/// Shader-name patterns. The slashes are literal, and a match anywhere in the shader name
		/// counts.
		/// </summary>
		private const string RegularExpression = "CustomShaders/Vehicles/SMKGlass";
		private const string RegularExpressionAmp = "CustomShaders/Vehicles/Glass";
		private const string RegularExpressionRainyGlass = "CustomShaders/Vehicles/Windshield";

		private IEnvironmentService _environmentService;
		private IVehicleService _vehicleService;

		private GlassHelper _glassHelper;
		private EnvironmentSetting _setting;
		private Perception.IVehiclePerceptionController _vehiclePerceptionController;
		private static bool _materialInitialized;
		private bool _initialized;
		private SkinnedMeshRenderer _vehicleSkinnedMesh;
		private GameObject _model;
		private IContainer _container;

		#endregion
	}
}
