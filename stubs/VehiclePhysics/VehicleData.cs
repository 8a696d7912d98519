// Stand-in for Vehicle Physics Pro (VehiclePhysics.VehicleData): ids of the data bus's Vehicle channel.
namespace VehiclePhysics
{
    public static class VehicleData
    {
        public const int EngineWorking = 0;
        public const int GearboxGear = 1;
        public const int GearboxShifting = 2;
    }
}
