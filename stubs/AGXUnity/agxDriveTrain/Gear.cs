// Stand-in for AGX Dynamics (agxDriveTrain.Gear): a fixed gear; the ratio set on it is not read back.
namespace agxDriveTrain
{
    public class Gear
    {
        public void setGearRatio(double gearRatio)
        {
        }
    }
}
