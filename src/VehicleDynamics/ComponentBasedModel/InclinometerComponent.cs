/*
 * Computes the vehicle's longitudinal slope and grade each physics step from the ground contact
 * points of the front and rear axles. It also reports roll and pitch from the body rotation,
 * keeping the peak absolute values. Vehicle-service events mark a respawn window, and during that
 * window slope and grade are forced to zero. Wheel indices are resolved once in
 * InjectDependencies. A missing wheel leaves an index of -1, which zeroes the output from then on.
 */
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

		/// <summary>
		/// Subscribes to vehicle readiness first. The spawn events are hooked only once the vehicle
		/// is ready, and Shutdown removes them.
		/// </summary>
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
			// The front wheel is taken from axle 0 and the rear wheel from the last axle. With 3
			// axles, the rear axle is 2.
			this._vehicleBase = container.GetVehicleComponent<VehicleDynamics.ComponentBasedModel.Vehicle>().VehicleBase;
			this._wheelIndexFront = this.GetWheelIndex(0);
			this._wheelIndexRear = this.GetWheelIndex(this._vehicleBase.GetAxleCount() - 1);
			this._initialized = true;
		}

		public void ApplyParsedSettings(bool parsedSettingsInclinometer)
		{
			this.IsInclinometerEnabled = parsedSettingsInclinometer;
		}

		/// <summary>
		/// Tries the Default wheel position first, then the Right position on the same axle.
		/// Returns -1 when the first lookup is negative or when neither wheel state exists.
		/// </summary>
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
			// Any missing setup, missing wheel or active respawn resets both outputs to 0 rather
			// than leaving stale values.
			if (!this._initialized || this._vehicleBase.wheelState == null || this._vehicleBase.wheelState.Length == 0 || this._wheelIndexFront < 0 || this._wheelIndexRear < 0 || this._isRespawnVehicle)
			{
				this.Slope = 0f;
				this.Grade = 0f;
				return;
			}

			UnityEngine.Vector3 frontPoint = this._vehicleBase.wheelState[this._wheelIndexFront].hit.point;
			UnityEngine.Vector3 rearPoint = this._vehicleBase.wheelState[this._wheelIndexRear].hit.point;

			// Both contact points are projected onto the plane through the vehicle position whose
			// normal is its right axis, so sideways offset does not affect the slope.
			frontPoint = EdyCommonTools.MathUtility.ClosestPointOnPlane(this._vehicleBase.cachedTransform.position, this._vehicleBase.cachedTransform.right, frontPoint);
			rearPoint = EdyCommonTools.MathUtility.ClosestPointOnPlane(this._vehicleBase.cachedTransform.position, this._vehicleBase.cachedTransform.right, rearPoint);
			// Slope is the rear-to-front line's angle above horizontal. With front 1 unit higher
			// over 10 forward, the angle to up is about 84.29°, so slope is about 5.71° and grade
			// about 10%. Grade is clamped to ±60.
			this.Slope = 90f - UnityEngine.Vector3.Angle(frontPoint - rearPoint, UnityEngine.Vector3.up);
			this.Grade = UnityEngine.Mathf.Clamp(UnityEngine.Mathf.Tan(this.Slope * UnityEngine.Mathf.Deg2Rad) * 100f, -60f, 60f);
		}

		/// <summary>
		/// The Euler z angle is wrapped into (-180, 180] and returned negated, so 350° reads as
		/// +10. MaxRolling updates only when this getter is read.
		/// </summary>
		public float Rolling
		{
			get
			{
				float rolling = this._vehicleBase.transform.rotation.eulerAngles.z;
				if (rolling > 180f)
				{
					rolling -= 360f;
				}

				float absoluteRolling = rolling;
				if (absoluteRolling < 0f)
				{
					absoluteRolling *= -1f;
				}

				if (absoluteRolling > this.MaxRolling)
				{
					this.MaxRolling = absoluteRolling;
				}

				if (this.MaxRolling > 180f)
				{
					this.MaxRolling = 180f;
				}

				return -1f * rolling;
			}
		}

		/// <summary>
		/// Same as Rolling but uses the Euler x angle, and MaxPitching likewise updates only when
		/// the getter is read.
		/// </summary>
		public float Pitching
		{
			get
			{
				float pitching = this._vehicleBase.transform.rotation.eulerAngles.x;
				if (pitching > 180f)
				{
					pitching -= 360f;
				}

				float absolutePitching = pitching;
				if (absolutePitching < 0f)
				{
					absolutePitching *= -1f;
				}

				if (absolutePitching > this.MaxPitching)
				{
					this.MaxPitching = absolutePitching;
				}

				if (this.MaxPitching > 180f)
				{
					this.MaxPitching = 180f;
				}

				return -1f * pitching;
			}
		}

		private bool _initialized;

		private VehicleBase _vehicleBase;

		private int _wheelIndexFront;

		private int _wheelIndexRear;

		private bool _isRespawnVehicle;
	}
}
