/*
 * Gives a setting object by its type, or default when none matches.
 */
namespace TellaDor.Configuration
{
    public interface IConfiguration
    {
        T GetSetting<T>();
    }
}
