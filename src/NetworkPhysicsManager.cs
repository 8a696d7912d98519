using UnityEngine;

public interface INetworkPhysicsManager
{
}

/// <summary>
/// Sets the physics of the networked vehicles; the physics engine's implementation tells its physics pieces.
/// </summary>
public abstract class NetworkPhysicsManager : MonoBehaviour, INetworkPhysicsManager
{
    protected virtual void DoPhysicsConfiguration(GameObject remotePhysicsGo)
    {
    }

    protected abstract bool IsPhysicsPiece(GameObject go);
}
