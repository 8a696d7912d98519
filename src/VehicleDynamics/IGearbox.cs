/*
 * Gearbox contract covering gear counts and state reads, manual and automatic shifting, parking
 * mode, blocking and the auto-manual toggle. Of the commands, only SetManualGear reports back,
 * returning whether the gear was accepted.
 */
namespace VehicleDynamics
{
    public interface IGearbox
    {
        bool IsBlocked { get; }
        int ForwardGearCount { get; }
        int ReverseGearCount { get; }
        int PreselectedGear { get; }
        float XEGear { get; }
        bool IsTemporalMode { get; }
        bool AutomaticGearUpRequiresThrottle { get; set; }

        bool IsManual();
        bool IsAutomatic();
        int Gear();
        bool IsShifting();
        GearboxType Type();
        GearboxAutomaticGear GetAutomaticMode();
        bool SetManualGear(int gear);
        void ShiftManualGear(int shift);
        void SetAutomaticMode(int mode);
        void ShiftAutomaticMode(int shift);
        void ShiftSecuencialGear(int shift);
        void SetHandBrakeParking(int mode);
        void SetBlocked(bool isBlocked);
        void SetAutoManualButton();
    }
}
