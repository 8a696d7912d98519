/*
 * Common readiness contract: a flag to poll, and an event for services that become ready later.
 */
using System;

namespace TellaDor.Services
{
    public interface IService
    {
        bool IsServiceReady { get; }

        event Action<IService> OnServiceReady;
    }
}
