namespace VehicleDynamics.Sensor
{
    public interface ISensorController
    {
        float DistanceTraveledInMeters { get; }
    }
}
