namespace VehicleDynamics
{
    public interface IVehicleThrotle
    {
        int GetThrotle();
    }
}
