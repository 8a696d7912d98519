// Stand-in for AGX Dynamics (agxDriveTrain.GearBox): the gear ratios and gear set on it are not read back.
namespace agxDriveTrain
{
    public class GearBox
    {
        public void setGearRatios(agx.RealVector gearRatios)
        {
        }

        public void setGear(int gear)
        {
        }
    }
}
