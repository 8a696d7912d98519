using UnityEngine;
using UnityEngine.Networking;

public static class NetGameObjectUtils
{
    // Registers child as a networked part of parent; the network keeps its pose in step only if syncTransform
    // (otherwise a script of the parent does).
    public static void AddNetChild(GameObject parent, GameObject child, bool syncTransform)
    {
        NetworkTransformChild netChild = parent.AddComponent<NetworkTransformChild>();
        netChild.target = child.transform;
        netChild.enabled = syncTransform;
    }
}
