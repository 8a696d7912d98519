// Stand-in for AGX Dynamics for Unity (AGXUnity.ContactEventHandler): calls a contact callback when the
// boxes of two of its components start to overlap, a separation callback when they stop.
using System;
using System.Collections.Generic;
using AGXUnity.Collide;

namespace AGXUnity
{
    public class ContactEventHandler
    {
        public delegate bool OnContactCallback(ref ContactData data);

        public delegate void OnSeparationCallback(SeparationData data);

        private readonly List<Listener> _listeners = new List<Listener>();

        public void OnContact(OnContactCallback callback, params ScriptComponent[] components)
        {
            // This stub fires the callback once, when a pair of the components starts to overlap,
            // with empty data, and ignores its return value; AGXUnity calls it on each step of the
            // contact.
            _listeners.Add(new Listener(components, () =>
            {
                ContactData data = new ContactData();
                callback(ref data);
            }, null));
        }

        public void OnSeparation(OnSeparationCallback callback, params ScriptComponent[] components)
        {
            _listeners.Add(new Listener(components, null, () => callback(new SeparationData())));
        }

        internal void FindContacts()
        {
            foreach (Listener listener in _listeners.ToArray())
            {
                HashSet<(int, int)> touching = new HashSet<(int, int)>();
                for (int i = 0; i < listener.Components.Length; i++)
                    for (int j = i + 1; j < listener.Components.Length; j++)
                        if (Box.Overlap(listener.Components[i], listener.Components[j]))
                            touching.Add((i, j));
                foreach ((int, int) pair in touching)
                    if (!listener.Touching.Contains(pair))
                        listener.Started?.Invoke();
                foreach ((int, int) pair in listener.Touching)
                    if (!touching.Contains(pair))
                        listener.Ended?.Invoke();
                listener.Touching = touching;
            }
        }

        private class Listener
        {
            public readonly ScriptComponent[] Components;
            public readonly Action Started;
            public readonly Action Ended;
            public HashSet<(int, int)> Touching = new HashSet<(int, int)>();

            public Listener(ScriptComponent[] components, Action started, Action ended)
            {
                Components = components;
                Started = started;
                Ended = ended;
            }
        }
    }
}
