/*
 * Lets callers show a text popup for a given number of seconds.
 */
namespace TellaDor.Services
{
    public interface IGUIService
    {
        void ShowMessageInPopupForSeconds(string message, float seconds);
    }
}
