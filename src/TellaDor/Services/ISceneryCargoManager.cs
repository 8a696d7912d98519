/*
 * Exposes one event that carries an unloaded cargo amount as a float.
 */
using System;

namespace TellaDor.Services
{
    public interface ISceneryCargoManager
    {
        event Action<float> OnUnloaded;
    }
}
