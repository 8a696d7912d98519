/*
 * An empty service class and its interface; neither declares any member.
 */
namespace TellaDor.Services.Algoryx
{
    public interface IAlgoryxCollisionsService
    {
    }

    public class AlgoryxCollisionsService : IAlgoryxCollisionsService
    {
    }
}
