/*
 * Polls the keyboard each frame for the keys in a fixed map from input action code to key, and
 * invokes whatever callbacks are subscribed to an action when its key goes down. All callbacks of
 * one action are combined into a single multicast delegate stored under that code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    public class InputService : MonoBehaviour, IInputService
    {
        // The button of each input action (listed in the README).
        private static readonly Dictionary<int, KeyCode> Buttons = new Dictionary<int, KeyCode>
        {
            { 33, KeyCode.H }, // horn
            { 601, KeyCode.Y } // end of truck
        };

        /// <summary>
        /// One combined delegate per action code; an entry can hold null once its last callback is
        /// removed.
        /// </summary>
        private readonly Dictionary<int, Action<InputEventData>> _callbacks = new Dictionary<int, Action<InputEventData>>();

        public void SubscribeButtonPressed(Action<InputEventData> callback, int inputAction)
        {
            _callbacks.TryGetValue(inputAction, out Action<InputEventData> callbacks);
            // Combining with a missing (null) entry yields just the new callback; subscribing the
            // same callback twice makes it run twice per press.
            _callbacks[inputAction] = callbacks + callback;
        }

        public void UnsubscribeButtonPressed(Action<InputEventData> callback, int inputAction)
        {
            _callbacks.TryGetValue(inputAction, out Action<InputEventData> callbacks);
            // Removing a callback that was never added leaves the delegate unchanged; removing the
            // last one stores null.
            _callbacks[inputAction] = callbacks - callback;
        }

        private void Update()
        {
            foreach (KeyValuePair<int, KeyCode> button in Buttons)
            {
                // GetKeyDown is true only on the frame the key goes down, and action codes missing
                // from the key map never fire.
                if (Input.GetKeyDown(button.Value) && _callbacks.TryGetValue(button.Key, out Action<InputEventData> callbacks))
                {
                    // Each press invokes the whole combined delegate with one new payload.
                    callbacks?.Invoke(new InputEventData());
                }
            }
        }
    }
}
