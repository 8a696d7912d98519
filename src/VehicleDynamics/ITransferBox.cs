/*
 * Empty interface for a transfer box; it declares no members.
 */
namespace VehicleDynamics
{
    public interface ITransferBox
    {
    }
}
