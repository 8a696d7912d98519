/*
 * Records dumper haul cycles from cargo-container events and a horn button. Recording starts on a
 * horn press or on the first cargo increase. While it runs, the peak cargo is tracked. When cargo
 * falls below one percent of capacity, a coroutine waits two seconds, closes the cycle, appends a
 * new DumperCycle to LoadCycles and resets the counters. Resolve must run before
 * InjectDependencies, because the latter subscribes to the input service. Shutdown undoes both
 * subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Ettem.Configurations;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
	public partial class DumperCycleComponent : CycleComponent, IDumperCycle
	{
		/// <summary>
		/// Input action id that the horn subscription listens to; it is used for both subscribe and
		/// unsubscribe.
		/// </summary>
		public const int HornInputAction = 33;

		private IVehicle _vehicle;

		private IInputService _inputService;

		/// <summary>
		/// Zenject injection of the input service. InjectDependencies and Shutdown rely on this
		/// field being set.
		/// </summary>
		[Inject]
		private void Resolve(IInputService inputService)
		{
			this._inputService = inputService;
		}

		#region IDumperCycle Publics variables
		public List<DumperCycle> LoadCycles => this.loadCycles;

		public float CargoInVehicle { get; private set; }

		#endregion

		/// <summary>
		/// Creates the cycle list. Until this runs, LoadCycles is null and LoadCyclesCounter
		/// reports 0.
		/// </summary>
		public override void Init()
		{
			this.loadCycles = new List<DumperCycle>();
		}

		/// <summary>
		/// Subscribes to every cargo container in the vehicle and to the horn button. Shutdown
		/// later walks the same array, so this must run before Shutdown.
		/// </summary>
		public override void InjectDependencies(IContainer container)
		{
			this.vehicleContainers = container.GetVehicleComponents<VehicleCargoContainer>();
			foreach (VehicleCargoContainer loader in this.vehicleContainers)
			{
				loader.OnCargoVariation += this.OnShovelCargoVariation;
				loader.OnRatioVariation += this.OnShovelCargoRatioVariation;
			}

			this._inputService.SubscribeButtonPressed(this.OnClaxonPressed, DumperCycleComponent.HornInputAction);
			this._initialized = true;
		}

		/// <summary>
		/// A horn press only starts a cycle. A second press while recording keeps the original
		/// start time.
		/// </summary>
		private void OnClaxonPressed(InputEventData obj)
		{
			if (!this._recordingCycle)
			{
				this._recordingCycle = true;
				this._initialCycleTime = Time.unscaledTime;
			}
		}

		/// <summary>
		/// Cargo rising starts recording (if idle) and raises the peak. For example, 500 then 800
		/// leaves a peak of 800. Cargo falling below 1% of capacity schedules the close: 150 of
		/// 20000 gives 0.0075, which triggers it.
		/// </summary>
		private void OnShovelCargoVariation(float prevCargo, float newCargo, float maxCargo)
		{
			this.CargoInVehicle = newCargo;
			if (newCargo > prevCargo)
			{
				if (!this._recordingCycle)
				{
					this._recordingCycle = true;
					this._initialCycleTime = Time.unscaledTime;
				}

				if (newCargo > 0f && this.CargoInVehicle > this._maxCargoLoaded)
				{
					this._maxCargoLoaded = this.CargoInVehicle;
				}
			}

			// The _closingCycle check stops extra coroutines while the two-second close wait is
			// pending.
			if (newCargo < prevCargo && newCargo / maxCargo < 0.01f && !this._closingCycle)
			{
				base.StartCoroutine(this.SendOnShovelUnloadedEvent(maxCargo));
			}
		}

		/// <summary>
		/// Stores the ratio only when it rises; a falling ratio leaves the last rising value in
		/// place.
		/// </summary>
		private void OnShovelCargoRatioVariation(float prevRatio, float newRatio)
		{
			if (newRatio > prevRatio)
			{
				this._maxCargoRatio = newRatio;
			}
		}

		/// <summary>
		/// The two-second wait comes before the cycle is saved. The peak-minus-unloaded amount is
		/// added to _wastedCargo as tons, for example 12000 becomes 12. Counters are reset
		/// afterwards, and _closingCycle is cleared last.
		/// </summary>
		private IEnumerator SendOnShovelUnloadedEvent(float maxCargo)
		{
			this._closingCycle = true;
			yield return new WaitForSeconds(2);
			this._wastedCargo += this.ToTons(this._maxCargoLoaded - this._cargoUnloaded);
			this._recordingCycle = false;
			this._timeInSeconds = Time.unscaledTime - this._initialCycleTime;
			this.SaveCurrentCycle();
			this.ResetCounters();
			this._closingCycle = false;
		}

		/// <summary>
		/// Appends an entry with CycleNum 0 and two newly constructed subcycles whose fields are
		/// left at their defaults.
		/// </summary>
		private void SaveCurrentCycle()
		{
			DumperCycle current = new DumperCycle();
			current.CycleNum = 0;
			current.LoadCycle = new DumperCycle.DumperSubcycle();
			current.UnloadCycle = new DumperCycle.DumperSubcycle();
			this.loadCycles.Add(current);
		}

		private void ResetCounters()
		{
			this._initialCycleTime = 0f;
			this._recordingCycle = false;
			this._maxCargoLoaded = 0f;
			this._maxCargoRatio = 0f;
			this._cargoUnloaded = 0f;
		}

		public override void OnUpdate()
		{
		}

		public override void Shutdown()
		{
			foreach (VehicleCargoContainer loader in this.vehicleContainers)
			{
				loader.OnCargoVariation -= this.OnShovelCargoVariation;
				loader.OnRatioVariation -= this.OnShovelCargoRatioVariation;
			}

			if (this._inputService != null)
			{
				this._inputService.UnsubscribeButtonPressed(this.OnClaxonPressed, DumperCycleComponent.HornInputAction);
			}
		}

		private float ToKilogram(float _tons)
		{
			return _tons * 1000f;
		}

		private float ToTons(float _kg)
		{
			return _kg / 1000f;
		}

		private List<DumperCycle> loadCycles;

		private VehicleCargoContainer[] vehicleContainers;

		#region DumperCycle

		/// <summary>
		/// Null-safe count, so this returns 0 before Init.
		/// </summary>
		public int LoadCyclesCounter => this.loadCycles?.Count ?? 0;

		#endregion

		private bool _initialized;

		private bool _recordingCycle;

		private float _timeInSeconds;

		private float _initialCycleTime;

		private float _maxCargoLoaded;

		private bool _closingCycle;

		private float _maxCargoRatio;

		private float _cargoUnloaded;

		private float _wastedCargo;
	}
}
