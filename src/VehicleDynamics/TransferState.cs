namespace VehicleDynamics
{
    // Positions of a pickup's transfer lever.
    public enum TransferState
    {
        TwoH,
        FourH,
        Neutral,
        FourL
    }
}
