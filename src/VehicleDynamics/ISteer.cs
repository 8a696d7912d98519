namespace VehicleDynamics
{
    /// <summary>
    /// A machine's steering.
    /// </summary>
    public interface ISteer
    {
    }
}
