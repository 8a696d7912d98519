/*
 * Reads a named context variable as the type the caller chooses.
 */
namespace TellaDor.Services
{
    public interface IContextService
    {
        T GetVariableValue<T>(string name);
    }
}
