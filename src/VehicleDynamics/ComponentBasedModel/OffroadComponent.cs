/*
 * Counts each frame how many wheels are touching ground whose physic material is not in the
 * configured allowed list. It raises OnOffroad with that count or OnOnroad whenever the count
 * changes. Resolve loads the allowed materials from configuration. InjectDependencies builds a
 * per-wheel state array indexed like the vehicle's wheel states, and OnUpdate does nothing until
 * that has run.
 */
using System;
using TellaDor.Configuration;
using TellaDor.Interface.Scenography;
using TellaDor.Services.SceneryService;
using UnityEngine;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
	public class OffroadComponent : BaseVehicleComponent, IOffroad
	{
		public event Action<int> OnOffroad;

		public event Action OnOnroad;

		[Inject]
		private void Resolve(IConfiguration configuration)
		{
			// The allowed materials come from the scenery settings, and CheckOffroad compares
			// wheel ground materials against this array by reference.
			this._allowedSceneMaterials = configuration.GetSetting<BasicScenerySetting>().allowedGrounds;
		}

		public override void InjectDependencies(IContainer container)
		{
			this._vehicle = container.GetVehicleComponent<VehicleDynamics.ComponentBasedModel.Vehicle>();
			VehicleDynamics.Components.IWheelState[] wheelStates = this._vehicle.Wheels.WheelStates();
			// One entry per wheel, matched to the vehicle's wheel states by index, named after
			// each wheel collider.
			this.WheelsStateList = new OffroadController.OffroadWheelState[wheelStates.Length];
			int i = 0;
			while (i < this.WheelsStateList.Length)
			{
				this.WheelsStateList[i] = new OffroadController.OffroadWheelState(wheelStates[i].wheelColName);
				i++;
			}

			this._initialized = true;
		}

		public override void OnUpdate()
		{
			if (!this._initialized)
			{
				return;
			}

			this.CheckOffroad();
		}

		private void OnDetectedChange()
		{
			if (this.IsOffroad)
			{
				this.OnOffroad?.Invoke(this._numWheelsOffroad);
			}
			else
			{
				this.OnOnroad?.Invoke();
			}
		}

		/// <summary>
		/// A wheel with no ground material keeps its previous Allowed value. New entries start
		/// false, so such a wheel counts as offroad. With 4 wheels and 1 on a disallowed material,
		/// the count is 1 and IsOffroad is true.
		/// </summary>
		private void CheckOffroad()
		{
			this._currentNumWheelsOffroad = 0;
			VehicleDynamics.Components.IWheelState[] wheelStates = this._vehicle.Wheels.WheelStates();
			for (int i = 0; i < wheelStates.Length; i++)
			{
				VehicleDynamics.Components.IWheelState wheelState = wheelStates[i];
				if (wheelState.groundMaterial != null)
				{
					this.WheelsStateList[i].Allowed = false;
					int j = 0;
					while (j < this._allowedSceneMaterials.Length)
					{
						if (this._allowedSceneMaterials[j] == wheelState.groundMaterial.physicMaterial)
						{
							this.WheelsStateList[i].Allowed = true;
							break;
						}
						j++;
					}
				}

				if (!this.WheelsStateList[i].Allowed)
				{
					this._currentNumWheelsOffroad++;
				}

				this.WheelsStateList[i].PhysicMaterial = wheelState.groundMaterial?.physicMaterial;
			}

			this.IsOffroad = (this._currentNumWheelsOffroad > 0);
			// Events fire only when the count changes. Going from 1 to 2 raises OnOffroad(2)
			// again, and going from 2 to 0 raises OnOnroad.
			if (this._numWheelsOffroad != this._currentNumWheelsOffroad)
			{
				this._numWheelsOffroad = this._currentNumWheelsOffroad;
				this.OnDetectedChange();
			}
		}

		public bool IsOffroad { get; private set; }

		private IVehicle _vehicle;

		private PhysicMaterial[] _allowedSceneMaterials;

		private bool _initialized;

		public OffroadController.OffroadWheelState[] WheelsStateList;

		private int _numWheelsOffroad;

		private int _currentNumWheelsOffroad;

		/// <summary>
		/// Per-wheel record holding the wheel name, whether its ground is allowed, and the last
		/// ground physic material seen.
		/// </summary>
		public class OffroadWheelState
		{
			public string Name;

			public bool Allowed;

			public PhysicMaterial PhysicMaterial;

			public OffroadWheelState(string name)
			{
				this.Name = name;
			}
		}
	}
}
