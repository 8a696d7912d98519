// Stand-in for AGX Dynamics (agxDriveTrain.CombustionEngine): when enabled its RPM follows the throttle
// between idle and max-power RPM; it breathes its displacement every second turn at a stoichiometric
// air/fuel ratio.
namespace agxDriveTrain
{
    public class CombustionEngine
    {
        private const double AirDensity = 1.2;
        private readonly CombustionEngineParameters _parameters;
        private bool _enabled;
        private double _throttle;

        public CombustionEngine(CombustionEngineParameters parameters)
        {
            _parameters = parameters;
        }

        public void setEnable(bool enable) => _enabled = enable;

        public bool getEnable() => _enabled;

        public void setThrottle(double throttle) => _throttle = throttle;

        public double getRPM() => _enabled ? _parameters.idleRPM + _throttle * (_parameters.maxPowerRPM - _parameters.idleRPM) : 0.0;

        // kg/s
        public double getCylinderAirMassFlow() => _parameters.displacementVolume * getRPM() / 120.0 * AirDensity;

        public double getAirFuelRatio() => 14.7;
    }
}
