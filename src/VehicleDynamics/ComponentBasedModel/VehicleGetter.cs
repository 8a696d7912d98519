/*
 * Finds a Vehicle in the children, or failing that the parent, at Init. It serves that object from
 * GetVehicleComponent; a type it is not yields null.
 */
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
	public class VehicleGetter : BaseVehicleComponent
	{
		private Vehicle vehicle;

		public override void Init()
		{
			vehicle = GetComponentInChildren<Vehicle>() ?? GetComponentInParent<Vehicle>();
		}

		public override T GetVehicleComponent<T>()
		{
			return vehicle as T;
		}
	}
}
