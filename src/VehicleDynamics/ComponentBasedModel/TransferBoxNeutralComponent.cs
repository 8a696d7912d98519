using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
	public class TransferBoxNeutralComponent : TransferBoxComponent
	{
		public override void InitWithDependencies()
		{
			base.InitWithDependencies();
			int num = Utils.Float2ODBII(1f, 10000f);
			this._vehicleBase.data.Set(Channel.Input, 4, num);
		}
	}
}
