// Stand-in for AGX Dynamics (agxDriveTrain.GearBox): keeps its gear ratios and selected gear.
namespace agxDriveTrain
{
    public class GearBox
    {
        private agx.RealVector _gearRatios = new agx.RealVector();
        private int _gear;

        public void setGearRatios(agx.RealVector gearRatios) => _gearRatios = gearRatios;

        public void setGear(int gear) => _gear = gear;

        public int getGear() => _gear;
    }
}
