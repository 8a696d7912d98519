/*
 * Spawns a dumper, returning an integer status code, and removes it again.
 */
namespace TellaDor.Services
{
    public interface ITrafficService
    {
        int SpawnDumper();
        void DespawnDumper();
    }
}
