// Stand-in for Vehicle Physics Pro (VehiclePhysics.InputData): ids of the data bus's Input channel.
namespace VehiclePhysics
{
    public static class InputData
    {
        public const int Throttle = 1;
        public const int Brake = 2;
        public const int Clutch = 4;
        public const int ManualGear = 5;
        public const int AutomaticGear = 6;
        public const int GearShift = 7;
    }
}
