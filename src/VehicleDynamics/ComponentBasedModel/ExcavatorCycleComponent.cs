/*
 * Excavator variant of the shovel cycle tracker. While recording, it writes the elapsed unscaled
 * time since the cycle start into the current load cycle, then refreshes the current subcycle's
 * elapsed time and peak load.
 */
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
	public class ExcavatorCycleComponent : ShovelCycleComponent
	{
		/// <summary>
		/// The subcycle is refreshed only when a cycle is recording and exists, and that call
		/// applies its own checks.
		/// </summary>
		protected override void UpdatedCurrentCycle()
		{
			if (this._recordingCycle && this.currentLoadCycle != null)
			{
				this.currentLoadCycle.TruckTime = Time.unscaledTime - this._initialCycleTime;
				this.UpdatedCurrentSubcycle();
			}
		}

		protected override void UpdatedCurrentSubcycle()
		{
			if (this._recordingSubcycle && this.currentLoadSubcycle != null)
			{
				this.currentLoadSubcycle.CycleTime = Time.unscaledTime - this._initialSubcycleTime;
				this.currentLoadSubcycle.CycleLoad = this._maxCargoLoadedSubcycle;
			}
		}
	}
}
