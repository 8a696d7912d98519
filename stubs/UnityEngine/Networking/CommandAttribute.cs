// Stand-in for Unity's UNet (UnityEngine.Networking.CommandAttribute): marks a client-to-server call.
using System;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public int channel;
    }
}
