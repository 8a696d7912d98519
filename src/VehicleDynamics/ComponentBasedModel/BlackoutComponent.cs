/*
 * Holds two serialized on/off flags, a blackout and a dash flag. Each has a read-only property and
 * a setter that stores the new state without checking or raising any event.
 */
using TellaDor.Eer;
using TellaDor.EER;
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
	public class BlackoutComponent : BaseVehicleComponent, IBlackout, IComponent
	{
		public bool Blackout => _blackout;

		public bool Dash => _dash;

		#region Public methods

		public void SetBlackout(bool state)
		{
			_blackout = state;
		}

		public void SetDash(bool state)
		{
			_dash = state;
		}
		#endregion

		#region [Variables]
		[SerializeField]
		private bool _blackout;
		[SerializeField]
		private bool _dash;

		#endregion
	}
}
