/*
 * Models a transfer box whose requested ratio is engaged only under set conditions. The vehicle
 * must be nearly stopped, the gearbox must be in automatic N, and no engagement may already be
 * pending. When these hold, a coroutine waits a random 2–5 seconds, then applies the ratio to the
 * center differential, publishes the engaged type and sets the clutch input. SetGearsRatio only
 * records the request, and the fixed-update check acts on it later.
 */
using System;
using System.Collections;
using UnityEngine;
using VehicleDynamics.Input;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
	public class TransferBoxComponent : BaseVehicleComponent, ITransferBox, IComponent
	{
		public int TransferBoxInput { get; protected set; }

		public int TransferBoxEngaged { get; protected set; }

		public event Action OnTransferBoxEngaged;

		public override void InjectDependencies(IContainer container)
		{
			this._vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;
			this._vehicleController = (VPVehicleController)this._vehicleBase;
			this._gearbox = container.GetVehicleComponent<IGearbox>();
		}

		/// <summary>
		/// Starts from a ratio of 1 on the center differential, regardless of the serialized input
		/// type.
		/// </summary>
		public override void InitWithDependencies()
		{
			this._gearsRatioInput = 1f;
			this._vehicleController.centerDifferential.gearRatio = this._gearsRatioInput;
			this.TransferBoxEngaged = (int)this._currentEngagedType;
		}

		/// <summary>
		/// Stores the request only. Nothing engages until OnFixedUpdate sees it while the vehicle
		/// is below SpeedLimit and in automatic N.
		/// </summary>
		public void SetGearsRatio(float gearsRatio, VehicleDynamics.Input.TransferBoxInput.InputType inputType)
		{
			this._gearsRatioInput = gearsRatio;
			this._currentInputType = inputType;
			this.TransferBoxInput = (int)this._currentInputType;
		}

		public override void OnFixedUpdate()
		{
			if (ObjectUtil.IsNull(this._vehicleController) || Mathf.Abs(this._vehicleController.speed) > SpeedLimit)
			{
				return;
			}

			if (ObjectUtil.IsNull(this._gearbox) || this._gearbox.GetAutomaticMode() != GearboxAutomaticGear.N)
			{
				return;
			}

			// The _inEngageProcess flag keeps a second coroutine from starting while one is
			// waiting.
			if (this._currentInputType == this._currentEngagedType || this._inEngageProcess)
			{
				return;
			}

			this._inEngageProcess = true;
			base.StartCoroutine(this.EngageGearsRatio());
		}

		/// <summary>
		/// The input type and ratio are read after the wait, so a request that changes mid-wait
		/// engages the latest values. Neutral sets the clutch input to 1; any other type sets it to
		/// 0.
		/// </summary>
		private IEnumerator EngageGearsRatio()
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 5f));
			this._currentEngagedType = this._currentInputType;
			this.TransferBoxEngaged = (int)this._currentEngagedType;
			this.OnTransferBoxEngaged?.Invoke();

			this._inEngageProcess = false;
			this._vehicleController.centerDifferential.gearRatio = this._gearsRatioInput;
			if (this._currentEngagedType.Equals(VehicleDynamics.Input.TransferBoxInput.InputType.NEUTRAL))
			{
				this._vehicleBase.data.Set(Channel.Input, InputData.Clutch, Utils.Float2ODBII(1f, 10000f));
			}
			else
			{
				this._vehicleBase.data.Set(Channel.Input, InputData.Clutch, Utils.Float2ODBII(0f, 10000f));
			}
		}

		/// <summary>
		/// Stopping coroutines here can abandon a pending engagement. The flag is cleared so a
		/// later fixed update can start a new one, while the engaged type stays as it was.
		/// </summary>
		private void OnDisable()
		{
			base.StopAllCoroutines();
			this._inEngageProcess = false;
		}

		[SerializeField]
		protected VehicleDynamics.Input.TransferBoxInput.InputType _currentInputType;

		[SerializeField]
		protected VehicleDynamics.Input.TransferBoxInput.InputType _currentEngagedType;

		protected float _gearsRatioInput;

		protected VehicleBase _vehicleBase;

		protected VPVehicleController _vehicleController;

		protected IGearbox _gearbox;

		protected bool _inEngageProcess;

		protected const float SpeedLimit = 0.8333f;
	}
}
