namespace VehicleDynamics.Input
{
    // The transfer box lever.
    public class TransferBoxInput
    {
        public enum InputType
        {
            HIGH,
            LOW,
            NEUTRAL
        }
    }
}
