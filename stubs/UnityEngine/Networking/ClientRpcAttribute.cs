// Stand-in for Unity's UNet (UnityEngine.Networking.ClientRpcAttribute): marks a server-to-clients call.
using System;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
        public int channel;
    }
}
