/*
 * Vehicle component that exposes a serialized GearboxController through IGearbox by forwarding
 * each call and property to it. InjectDependencies reads the VehicleBase from the container's
 * Vehicle component. InitWithDependencies hands it to the controller, so the two must run in that
 * order. Two members, PreselectedGear and XEGear, do not forward and return fixed zeros.
 */
using System;
using DashboardTools;
using TellaDor.Audio;
using UnityEngine;
using VehiclePhysics;
using Object = UnityEngine.Object;

namespace VehicleDynamics.ComponentBasedModel
{
	public class Gearbox : BaseVehicleComponent, IGearbox
	{
		[SerializeField]
		private GearboxController gearboxController;

		private VehicleBase vehicle;

		public override void InjectDependencies(IContainer container)
		{
			// Goes through the Vehicle component to reach its VehicleBase, rather than asking the
			// container for a VehicleBase directly.
			vehicle = container.GetVehicleComponent<Vehicle>().VehicleBase;
		}

		public override void InitWithDependencies()
		{
			gearboxController.SetVehiclePhysics(vehicle);
		}

		public bool IsManual()
		{
			return gearboxController.IsManual();
		}

		public bool IsAutomatic()
		{
			return gearboxController.IsAutomatic();
		}

		public int Gear()
		{
			return gearboxController.Gear();
		}

		public bool IsShifting()
		{
			return gearboxController.IsShifting();
		}

		public GearboxType Type()
		{
			return gearboxController.Type();
		}

		public GearboxAutomaticGear GetAutomaticMode()
		{
			return gearboxController.GetAutomaticMode();
		}

		public bool IsBlocked => gearboxController.isBlocked;

		public int ForwardGearCount => gearboxController.ForwardGearCount;

		public int ReverseGearCount => gearboxController.ReverseGearCount;

		public bool SetManualGear(int gear)
		{
			return gearboxController.SetManualGear(gear);
		}

		public void ShiftManualGear(int shift)
		{
			gearboxController.ShiftManualGear(shift);
		}

		public void SetAutomaticMode(int mode)
		{
			gearboxController.SetAutomaticMode(mode);
		}

		public void ShiftAutomaticMode(int shift)
		{
			gearboxController.ShiftAutomaticMode(shift);
		}

		public void ShiftSecuencialGear(int shift)
		{
			gearboxController.ShiftSecuencialGear(shift);
		}

		/// <summary>
		/// Forwards the mode to the controller's SetAutomaticMode, the same call that
		/// SetAutomaticMode makes.
		/// </summary>
		public void SetHandBrakeParking(int mode)
		{
			gearboxController.SetAutomaticMode(mode);
		}

		public void SetBlocked(bool isBlocked)
		{
			gearboxController.SetBlocked(isBlocked);
		}

		/// <summary>
		/// Calls the controller's GetInternalObject and discards the returned value.
		/// </summary>
		public override void RefreshDependencies()
		{
			gearboxController.GetInternalObject();
		}

		public bool IsTemporalMode => gearboxController.IsTemporalMode;

		/// <summary>
		/// Reads and writes go straight to the controller field, so this component stores no copy
		/// of its own.
		/// </summary>
		public bool AutomaticGearUpRequiresThrottle
		{
			get
			{
				return gearboxController.AutomaticGearUpRequiresThrottle;
			}
			set
			{
				gearboxController.AutomaticGearUpRequiresThrottle = value;
			}
		}

		/// <summary>
		/// Both values are constant zero and do not depend on the controller.
		/// </summary>
		public int PreselectedGear => 0;

		public float XEGear => 0f;

		public void SetAutoManualButton()
		{
			gearboxController.SetAutoManualButton();
		}
	}
}
