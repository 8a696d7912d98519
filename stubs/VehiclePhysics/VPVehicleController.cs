// Stand-in for Vehicle Physics Pro (VehiclePhysics.VPVehicleController): the vehicle controller; keeps
// its center differential's settings as set.
namespace VehiclePhysics
{
    public class VPVehicleController : VehicleBase
    {
        public Differential centerDifferential = new Differential();
    }
}
