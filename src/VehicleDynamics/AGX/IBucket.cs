namespace VehicleDynamics.AGX
{
    /// <summary>
    /// A machine's bucket controller.
    /// </summary>
    public interface IBucket
    {
        bool IsUnloadingPosition { get; }
    }
}
