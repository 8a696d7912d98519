namespace VehicleDynamics
{
    public interface IWindshield
    {
    }
}
