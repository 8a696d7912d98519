// Stand-in for AGX Dynamics (agxDriveTrain.CombustionEngineParameters): an engine's data.
namespace agxDriveTrain
{
    public class CombustionEngineParameters
    {
        public double displacementVolume;
        public double maxTorque;
        public double maxTorqueRPM;
        public double maxPowerRPM;
        public double maxPower;
        public double idleRPM;
        public double crankShaftInertia;

        // A preset in real AGX; the project sets every field after taking it.
        public static CombustionEngineParameters CarterpillarBullDozer() => new CombustionEngineParameters();
    }
}
