/*
 * A plain class and its interface, neither having any members.
 */
namespace Tellador.DynamicObject.Services
{
    public interface IAGXStaticObjectsManager
    {
    }

    public class AGXStaticObjectsManager : IAGXStaticObjectsManager
    {
    }
}
