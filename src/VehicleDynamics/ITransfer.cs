/*
 * Empty interface for a transfer; it declares no members at all.
 */
namespace VehicleDynamics
{
    public interface ITransfer
    {
    }
}
