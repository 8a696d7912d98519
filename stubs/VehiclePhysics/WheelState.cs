// Stand-in for Vehicle Physics Pro (VehiclePhysics.WheelState): the state of one wheel, as set.
namespace VehiclePhysics
{
    public class WheelState
    {
        public WheelHit hit;

        public VPWheelCollider wheelCol;

        public GroundMaterial groundMaterial;
    }
}
