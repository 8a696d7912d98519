/*
 * An empty interface: it declares no members, so implementers add no code.
 */
namespace TellaDor.EER
{
    public interface IBlackout
    {
    }
}
