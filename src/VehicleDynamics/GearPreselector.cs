/*
 * SetVehiclePhysics must run first. PreselectGear steps from the pending gear, or else from the
 * current manual gear. When Update is called and the clutch input has reached ClutchDown, it
 * writes the pending gear to the manual gear input and clears it. Blocking or disabling stops both
 * steps, and disabling also drops the pending gear; PreselectNeutral and ResetPreseletedGear
 * ignore both flags.
 */
using System;
using VehiclePhysics;

namespace VehicleDynamics
{
    // A gear chosen ahead: it engages when the clutch pedal goes down.
    [Serializable]
    public class GearPreselector : IVehiclePhysicsReliant
    {
        private const int ClutchDown = 5000;

        public int forwardGearCount = 6;

        public int reverseGearCount = 1;

        private VehicleBase _vehicle;
        private bool _blocked;
        private bool _enabled = true;

        public int PreselectedGear { get; private set; }

        public bool HasPreselectedGear { get; private set; }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            _vehicle = vehiclebase;
        }

        public void Update()
        {
            if (!HasPreselectedGear || _blocked || !_enabled || _vehicle.data.Get(Channel.Input, InputData.Clutch) < ClutchDown)
            {
                return;
            }

            _vehicle.data.Set(Channel.Input, InputData.ManualGear, PreselectedGear);
            HasPreselectedGear = false;
        }

        public void PreselectGear(int delta)
        {
            if (_blocked || !_enabled)
            {
                return;
            }

            int from = HasPreselectedGear ? PreselectedGear : _vehicle.data.Get(Channel.Input, InputData.ManualGear);
            // Presses add up on the pending gear: from 4, +1 then +1 gives 6, and a further +1
            // stays 6 with six forward gears. With one reverse gear, -3 from 1 stops at -1.
            PreselectedGear = Math.Clamp(from + delta, -reverseGearCount, forwardGearCount);
            HasPreselectedGear = true;
        }

        public void PreselectNeutral()
        {
            PreselectedGear = 0;
            HasPreselectedGear = true;
        }

        public void ResetPreseletedGear()
        {
            PreselectedGear = 0;
            HasPreselectedGear = false;
        }

        public void SetBlocked(bool isBlocked)
        {
            _blocked = isBlocked;
        }

        public void SetPreselectedGearEnabled(bool isEnabled)
        {
            _enabled = isEnabled;
            if (!isEnabled)
            {
                ResetPreseletedGear();
            }
        }
    }
}
