/*
 * Transfer box variant that, after the base initialization, sets the clutch input to 1 at start.
 */
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
	public class TransferBoxNeutralComponent : TransferBoxComponent
	{
		public override void InitWithDependencies()
		{
			base.InitWithDependencies();
			this._vehicleBase.data.Set(Channel.Input, InputData.Clutch, Utils.Float2ODBII(1f, 10000f));
		}
	}
}
