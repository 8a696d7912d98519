// Stand-in for Unity (UnityEngine.Input): the keys held this frame, set by the host (Host.Frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _previous = new HashSet<KeyCode>();

        internal static void SetHeld(IEnumerable<KeyCode> keys)
        {
            _previous = _held;
            _held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _held.Contains(key) && !_previous.Contains(key);
    }
}
