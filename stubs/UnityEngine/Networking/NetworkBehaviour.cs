// Stand-in for Unity's UNet (UnityEngine.Networking.NetworkBehaviour, obsolete): a networked script. The one
// process is a host that is also its client: [Command] and [ClientRpc] methods run in place as plain calls, and
// the script has authority unless its object's NetworkIdentity stands for another client's.
using System;

namespace UnityEngine.Networking
{
    [Obsolete("UNet is deprecated")]
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool hasAuthority
        {
            get
            {
                NetworkIdentity identity = GetComponentInParent<NetworkIdentity>();
                return identity == null || identity.hasAuthority;
            }
        }
    }
}
