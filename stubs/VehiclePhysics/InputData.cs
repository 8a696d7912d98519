// Stand-in for Vehicle Physics Pro (VehiclePhysics.InputData): ids of the data bus's Input channel.
namespace VehiclePhysics
{
    public static class InputData
    {
        public const int Brake = 2;
    }
}
