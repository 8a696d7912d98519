/*
 * A plain class and its interface, both declared without members.
 */
namespace Tellador.DynamicObject.Services
{
    public interface ISceneObjectsService
    {
    }

    public class SceneObjectsService : ISceneObjectsService
    {
    }
}
