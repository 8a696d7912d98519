// Stand-in for Vehicle Physics Pro (the differential settings of VehiclePhysics.VPVehicleController).
namespace VehiclePhysics
{
    public class Differential
    {
        public float gearRatio = 1f;
    }
}
