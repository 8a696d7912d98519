/*
 * Registers and removes button-press callbacks keyed by an integer input action code.
 */
using System;

namespace TellaDor.Services
{
    public interface IInputService
    {
        void SubscribeButtonPressed(Action<InputEventData> callback, int inputAction);
        void UnsubscribeButtonPressed(Action<InputEventData> callback, int inputAction);
    }
}
