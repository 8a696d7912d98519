/*
 * SetVehiclePhysics stores the vehicle and requests N, and GetInternalObject finds the vehicle
 * among the parents when none is set. All reads and writes go through the vehicle's data channels,
 * so one of these two must run before any other call. isBlocked makes the set and shift calls do
 * nothing, but it does not affect SetAutoManualButton.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    // The Vehicle Physics gearbox as the driver works it: the gear and the automatic mode are asked for through the
    // vehicle's data bus. An automatic gearbox shifts by hand while its auto-manual button has it in manual.
    public class GearboxController : MonoBehaviour, IVehiclePhysicsReliant
    {
        [SerializeField]
        private GearboxType type = GearboxType.Automatic;

        [SerializeField]
        private int forwardGearCount = 6;

        [SerializeField]
        private int reverseGearCount = 1;

        public bool isBlocked;

        private VehicleBase _vehicle;

        private bool _manual;

        public int ForwardGearCount => forwardGearCount;

        public int ReverseGearCount => reverseGearCount;

        // An automatic gearbox shifted by hand while in D stays in manual until a mode is set again.
        public bool IsTemporalMode { get; private set; }

        public bool AutomaticGearUpRequiresThrottle { get; set; }

        /// <summary>
        /// Reads the requested mode from the input channel, not the gearbox's actual state.
        /// </summary>
        private GearboxAutomaticGear Mode => (GearboxAutomaticGear)_vehicle.data.Get(Channel.Input, InputData.AutomaticGear);

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            _vehicle = vehiclebase;
            _vehicle.data.Set(Channel.Input, InputData.AutomaticGear, (int)GearboxAutomaticGear.N);
        }

        public void GetInternalObject()
        {
            if (!_vehicle)
            {
                _vehicle = GetComponentInParent<VehicleBase>();
            }
        }

        public GearboxType Type()
        {
            return type;
        }

        public bool IsManual()
        {
            return type == GearboxType.Manual || _manual;
        }

        public bool IsAutomatic()
        {
            return !IsManual();
        }

        public int Gear()
        {
            // In manual, this returns the requested gear; otherwise it returns the gear the
            // gearbox reports.
            return IsManual() ? _vehicle.data.Get(Channel.Input, InputData.ManualGear) : _vehicle.data.Get(Channel.Vehicle, VehicleData.GearboxGear);
        }

        public bool IsShifting()
        {
            return _vehicle.data.Get(Channel.Vehicle, VehicleData.GearboxShifting) != 0;
        }

        public GearboxAutomaticGear GetAutomaticMode()
        {
            // A manual gearbox always reports N, whatever mode was last requested.
            return IsManual() ? GearboxAutomaticGear.N : Mode;
        }

        public bool SetManualGear(int gear)
        {
            // With six forward and one reverse gear, -1..6 is accepted and 7 returns false.
            if (isBlocked || gear < -reverseGearCount || gear > forwardGearCount)
            {
                return false;
            }

            _vehicle.data.Set(Channel.Input, InputData.ManualGear, gear);
            return true;
        }

        public void ShiftManualGear(int shift)
        {
            // An out-of-range result is dropped, not clamped: from gear 6, +1 asks for 7 and the
            // gear stays 6.
            SetManualGear(_vehicle.data.Get(Channel.Input, InputData.ManualGear) + shift);
        }

        public void SetAutomaticMode(int mode)
        {
            if (isBlocked || mode < (int)GearboxAutomaticGear.R || mode > (int)GearboxAutomaticGear.D)
            {
                return;
            }

            _vehicle.data.Set(Channel.Input, InputData.AutomaticGear, mode);
            IsTemporalMode = false;
        }

        public void ShiftAutomaticMode(int shift)
        {
            // Clamping keeps the mode in R..D: from D, +1 sets D again, which still clears
            // IsTemporalMode.
            SetAutomaticMode(Mathf.Clamp((int)Mode + shift, (int)GearboxAutomaticGear.R, (int)GearboxAutomaticGear.D));
        }

        public void ShiftSecuencialGear(int shift)
        {
            if (isBlocked)
            {
                return;
            }

            // The |= keeps the flag set once raised; only SetAutomaticMode and SetAutoManualButton
            // clear it.
            IsTemporalMode |= IsAutomatic() && Mode == GearboxAutomaticGear.D;
            _vehicle.data.Set(Channel.Input, InputData.GearShift, shift);
        }

        public void SetBlocked(bool isBlocked)
        {
            this.isBlocked = isBlocked;
        }

        public void SetAutoManualButton()
        {
            // Toggles only for an Automatic type, giving false, true, false on successive presses.
            // A Manual type keeps it false, and IsManual is true anyway.
            _manual = !_manual && type == GearboxType.Automatic;
            IsTemporalMode = false;
        }
    }
}
