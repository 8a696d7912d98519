/*
 * An empty plugin class and its interface, both without members.
 */
namespace TellaDor.Services.Algoryx.Plugins
{
    public interface ICargoCollisionPlugin
    {
    }

    public class CargoCollisionPlugin : ICargoCollisionPlugin
    {
    }
}
