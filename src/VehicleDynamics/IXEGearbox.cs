namespace VehicleDynamics
{
    public interface IXEGearbox : IGearbox
    {
        void Initialize();
        void ClutchPressed();
        void ClutchReleased();
    }
}
