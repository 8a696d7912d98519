using System;
using EdyCommonTools;
using TellaDor.Extensions;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
	public class InclinometerComponent : BaseVehicleComponent, IInclinometer, IComponent
	{
		private IVehicleService _vehicleService;

		public float Slope { get; private set; }

		public float Grade { get; private set; }

		public float MaxRolling { get; private set; }

		public float MaxPitching { get; private set; }

		public bool IsInclinometerEnabled { get; private set; }

		[Inject]
		private void Inject(IVehicleService vehicleService)
		{
			this._vehicleService = vehicleService;
			this._vehicleService.SubscribeVehicleReady(this.OnVehicleReady);
		}

		private void OnVehicleReady()
		{
			this._vehicleService.OnStartSpawn += this.OnStartSpawn;
			this._vehicleService.OnCompletedSpawn += this.OnCompletedSpawn;
		}

		public override void Shutdown()
		{
			this._vehicleService.OnStartSpawn -= this.OnStartSpawn;
			this._vehicleService.OnCompletedSpawn -= this.OnCompletedSpawn;
		}

		private void OnStartSpawn()
		{
			this._isRespawnVehicle = true;
		}

		private void OnCompletedSpawn()
		{
			this._isRespawnVehicle = false;
		}

		public override void InjectDependencies(IContainer container)
		{
			this._vehicleBase = container.GetVehicleComponent<VehicleDynamics.ComponentBasedModel.Vehicle>().VehicleBase;
			this._wheelIndexFront = this.GetWheelIndex(0);
			this._wheelIndexRear = this.GetWheelIndex(this._vehicleBase.GetAxleCount() - 1);
			this._initialized = true;
		}

		public void ApplyParsedSettings(bool parsedSettingsInclinometer)
		{
			this.IsInclinometerEnabled = parsedSettingsInclinometer;
		}

		private int GetWheelIndex(int axle)
		{
			int wheelIndex = this._vehicleBase.GetWheelIndex(axle, VehicleBase.WheelPos.Default);
			if (wheelIndex < 0)
			{
				return -1;
			}

			if (this._vehicleBase.wheelState[wheelIndex] != null)
			{
				return wheelIndex;
			}

			wheelIndex = this._vehicleBase.GetWheelIndex(axle, VehicleBase.WheelPos.Right);
			if (this._vehicleBase.wheelState[wheelIndex] == null)
			{
				return -1;
			}

			return wheelIndex;
		}

		public override void OnFixedUpdate()
		{
			if (!this._initialized || this._vehicleBase.wheelState == null || this._vehicleBase.wheelState.Length == 0 || this._wheelIndexFront < 0 || this._wheelIndexRear < 0 || this._isRespawnVehicle)
			{
				this.Slope = 0f;
				this.Grade = 0f;
				return;
			}

			UnityEngine.Vector3 point = this._vehicleBase.wheelState[this._wheelIndexFront].hit.point;
			UnityEngine.Vector3 point2 = this._vehicleBase.wheelState[this._wheelIndexRear].hit.point;

			point = EdyCommonTools.MathUtility.ClosestPointOnPlane(this._vehicleBase.cachedTransform.position, this._vehicleBase.cachedTransform.right, point);
			point2 = EdyCommonTools.MathUtility.ClosestPointOnPlane(this._vehicleBase.cachedTransform.position, this._vehicleBase.cachedTransform.right, point2);
			this.Slope = 90f - UnityEngine.Vector3.Angle(point - point2, UnityEngine.Vector3.up);
			this.Grade = UnityEngine.Mathf.Clamp(UnityEngine.Mathf.Tan(this.Slope * 0.017453292f) * 100f, -60f, 60f);
		}

		public float Rolling
		{
			get
			{
				float num = this._vehicleBase.transform.rotation.eulerAngles.z;
				if (num > 180f)
				{
					num -= 360f;
				}

				float num2 = num;
				if (num2 < 0f)
				{
					num2 *= -1f;
				}

				if (num2 > this.MaxRolling)
				{
					this.MaxRolling = num2;
				}

				if (this.MaxRolling > 180f)
				{
					this.MaxRolling = 180f;
				}

				return -1f * num;
			}
		}

		public float Pitching
		{
			get
			{
				float num = this._vehicleBase.transform.rotation.eulerAngles.x;
				if (num > 180f)
				{
					num -= 360f;
				}

				float num2 = num;
				if (num2 < 0f)
				{
					num2 *= -1f;
				}

				if (num2 > this.MaxPitching)
				{
					this.MaxPitching = num2;
				}

				if (this.MaxPitching > 180f)
				{
					this.MaxPitching = 180f;
				}

				return -1f * num;
			}
		}

		private bool _initialized;

		private VehicleBase _vehicleBase;

		private int _wheelIndexFront;

		private int _wheelIndexRear;

		private bool _isRespawnVehicle;
	}
}
