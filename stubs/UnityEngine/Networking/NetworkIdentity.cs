// Stand-in for Unity's UNet (UnityEngine.Networking.NetworkIdentity, obsolete): an object's network identity.
// The host owns what it spawns; a copy that stands for another client's object is given no authority.
using System;

namespace UnityEngine.Networking
{
    [Obsolete("UNet is deprecated")]
    public sealed class NetworkIdentity : MonoBehaviour
    {
        public bool hasAuthority { get; set; } = true;
    }
}
