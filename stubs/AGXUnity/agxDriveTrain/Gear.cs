// Stand-in for AGX Dynamics (agxDriveTrain.Gear): a fixed gear keeping its ratio.
namespace agxDriveTrain
{
    public class Gear
    {
        private double _gearRatio = 1.0;

        public void setGearRatio(double gearRatio) => _gearRatio = gearRatio;

        public double getGearRatio() => _gearRatio;
    }
}
