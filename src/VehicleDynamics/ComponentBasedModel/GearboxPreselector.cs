/*
 * Vehicle component that wraps a serialized GearPreselector. It passes the container's VehicleBase
 * to the preselector at init, runs its Update each frame through OnUpdate, and forwards every
 * preselection request and query to it.
 */
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
	public class GearboxPreselector : BaseVehicleComponent, IGearPreselector
	{
		[UnityEngine.SerializeField]
		private GearPreselector gearPreselector;

		private VehicleBase vehicle;

		public int PreselectedGear => gearPreselector.PreselectedGear;

		public bool HasPreselectedGear => gearPreselector.HasPreselectedGear;

		/// <summary>
		/// Asks the container for a VehicleBase directly, whereas Gearbox goes through the Vehicle
		/// component.
		/// </summary>
		public override void InjectDependencies(IContainer container)
		{
			vehicle = container.GetVehicleComponent<VehicleBase>();
		}

		public override void InitWithDependencies()
		{
			gearPreselector.SetVehiclePhysics(vehicle);
		}

		public override void OnUpdate()
		{
			gearPreselector.Update();
		}

		public void PreselectNeutral()
		{
			gearPreselector.PreselectNeutral();
		}

		public void ResetPreseletedGear()
		{
			gearPreselector.ResetPreseletedGear();
		}

		public void PreselectGear(int delta)
		{
			gearPreselector.PreselectGear(delta);
		}

		public void SetBlocked(bool isBlocked)
		{
			gearPreselector.SetBlocked(isBlocked);
		}

		public void SetPreselectedGearEnabled(bool isEnabled)
		{
			gearPreselector.SetPreselectedGearEnabled(isEnabled);
		}
	}
}
