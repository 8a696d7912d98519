// Stand-in for Vehicle Physics Pro (VehiclePhysics.Channel): the channels of a vehicle's data bus.
namespace VehiclePhysics
{
    public static class Channel
    {
        public const int Input = 0;
        public const int Vehicle = 1;
    }
}
