namespace VehicleDynamics
{
    public interface IXEBrakes
    {
    }
}
