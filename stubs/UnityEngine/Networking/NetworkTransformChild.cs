// Stand-in for Unity's UNet (UnityEngine.Networking.NetworkTransformChild, obsolete): names a child transform of a
// networked object whose pose the network keeps in step; in the one process there is no other copy to update.
using System;

namespace UnityEngine.Networking
{
    [Obsolete("UNet is deprecated")]
    public class NetworkTransformChild : MonoBehaviour
    {
        public Transform target { get; set; }
    }
}
