namespace TellaDor.Services.Bus
{
    // The values that the machines publish, by key.
    public interface IDataBusService
    {
        void Write<T>(DataBusKey key, T value);

        T Read<T>(DataBusKey key);
    }
}
