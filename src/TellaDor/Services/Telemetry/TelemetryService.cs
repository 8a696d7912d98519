/*
 * Answers telemetry queries by mapping each TelemetryId to a component looked up on the user
 * vehicle at call time, turning booleans into 1/0 flags and the automatic mode into a panel code.
 * Read yields a nullable float where null means no source; TryGetValue turns that into the
 * bool-and-out pattern with 0 as the out value. Nothing is cached, so each query searches the
 * vehicle again.
 */
using System;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;
using Zenject;

namespace TellaDor.Services.Telemetry
{
    public interface ITelemetryService
    {
        bool TryGetValue(TelemetryId id, out float value);
    }

    // Gives the user vehicle's current value for each telemetry id, read on demand from the machine's own components.
    // There is none for an id that the machine has no source of, nor while there is no user vehicle.
    public class TelemetryService : ITelemetryService
    {
        [Inject]
        private IVehicleService _vehicleService;

        public bool TryGetValue(TelemetryId id, out float value)
        {
            // The null check comes first because every Get call dereferences MainVehicle.
            float? current = _vehicleService.MainVehicle == null ? null : Read(id);
            // A missing value still sets the out parameter, to 0.
            value = current ?? 0f;
            return current.HasValue;
        }

        private float? Read(TelemetryId id)
        {
            switch (id)
            {
                // Flag gives 1 or 0, so subtracting 1 yields 0 or -1; the start value 1 is never
                // produced, and with no engine component the null passes through the subtraction.
                case TelemetryId.IgnitionKey:
                    // At contact (0) while the engine runs, off (-1) otherwise.
                    return Flag(Get<CombustionEngineBase>()?.IsEngineStarted()) - 1f;
                case TelemetryId.EngineRunning:
                    return Flag(Get<CombustionEngineBase>()?.IsEngineStarted());
                case TelemetryId.Velocity:
                    // Speed is read from the engine component, so a machine without one reports no
                    // velocity.
                    return Get<CombustionEngineBase>()?.GetCurrentSpeed();
                case TelemetryId.ManualGear:
                case TelemetryId.AutomaticGear:
                    // Both gear ids read the same Gear() value.
                    return Get<IGearbox>()?.Gear();
                case TelemetryId.AutomaticMode:
                    // The panels' codes: 2 R, 1 N, 4 F.
                    GearboxAutomaticGear? mode = Get<IGearbox>()?.GetAutomaticMode();
                    // The mode's underlying enum value indexes the code table, so it must be 0, 1
                    // or 2; any other value throws IndexOutOfRangeException.
                    return mode.HasValue ? new[] { 2f, 1f, 4f }[(int)mode.Value] : (float?)null;
                case TelemetryId.PreselectedGear:
                    return Get<IGearbox>()?.PreselectedGear;
                case TelemetryId.LockedThrottle:
                    return Flag(Get<XEThrottle>()?.IsThrottleLocked);
                case TelemetryId.HandBrake:
                    // The XEBrakes value is used whenever that component exists, even when false;
                    // DumperBrakes is read only when XEBrakes is absent.
                    return Flag(Get<XEBrakes>()?.ParkingBrake ?? Get<DumperBrakes>()?.ParkingBrake);
                case TelemetryId.SteerPosition:
                    // Same fallback order: the single-hinge steer first, the dumper steer only
                    // when it is absent.
                    return Get<SteerSingleHingeAGX>()?.NormalizedSteer ?? Get<DumperSteerAGX>()?.NormalizedSteer;
                case TelemetryId.DumpPosition:
                    return Get<DumperController>()?.GetNormalizedBucketAngle();
                case TelemetryId.DumpUp:
                    // DumpUp, DumpDown and DumpFixed are 1 only for a positive, negative or
                    // exactly zero command respectively.
                    return DumpCommand(1);
                case TelemetryId.DumpDown:
                    return DumpCommand(-1);
                case TelemetryId.DumpFixed:
                    return DumpCommand(0);
                case TelemetryId.FloatingMode:
                    return Flag(Get<WheelLoaderController>()?.IsFloatingModeEnabled());
                case TelemetryId.CurrentLoadingPercent:
                    ILoadManager load = Get<ILoadManager>();
                    // E.g. 12 loaded of a 40 maximum gives 30; a maximum of 0 gives Infinity or
                    // NaN from float division rather than an exception.
                    return load == null ? (float?)null : load.GetCurrentLoad() / load.GetMaxLoad() * 100f;
                case TelemetryId.Pitching:
                    return Get<InclinometerComponent>()?.Pitching;
                // CurrentDaytimeHour, GearTortu, Overheating, AutoRetarderMode, ManualRetarder,
                // DumpStatus and TransmissionOilTemperature have no case and always report no
                // value.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Called only after Read's caller has checked MainVehicle; an absent component comes back
        /// null and stops the ?. chains.
        /// </summary>
        private T Get<T>()
        {
            return _vehicleService.MainVehicle.GetComponentInVehicle<T>();
        }

        // 1 while the dump command has this sign, else 0.
        private float? DumpCommand(int sign)
        {
            float? command = Get<DumperController>()?.NormalizedDumpSpeedCmd;
            // With no DumperController the command is null and so is the result.
            return command.HasValue ? Flag(Math.Sign(command.Value) == sign) : null;
        }

        private static float? Flag(bool? state)
        {
            // Keeps null as null, so an absent component never becomes a 0 flag.
            return state.HasValue ? (state.Value ? 1f : 0f) : (float?)null;
        }
    }
}
