namespace TellaDor.Services.Telemetry
{
    // The values that the machine publishes for the dashboard. Flags are 0 or 1; the ignition key is -1 (off),
    // 0 (contact) or 1 (start).
    public enum TelemetryId
    {
        IgnitionKey,
        EngineRunning,
        Velocity,
        CurrentDaytimeHour,
        ManualGear,
        AutomaticMode,
        AutomaticGear,
        PreselectedGear,
        GearTortu,
        Overheating,
        HandBrake,
        AutoRetarderMode,
        ManualRetarder,
        LockedThrottle,
        SteerPosition,
        DumpStatus,
        DumpUp,
        DumpDown,
        DumpFixed,
        DumpPosition,
        FloatingMode,
        CurrentLoadingPercent,
        Pitching,
        TransmissionOilTemperature
    }
}
