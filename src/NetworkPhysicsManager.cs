using UnityEngine;

public interface INetworkPhysicsManager
{
    void ConfigureRemoteVehicle(GameObject remoteVehicle);
}

/// <summary>
/// Sets the physics of the networked vehicles; the physics engine's implementation tells its physics pieces.
/// </summary>
public abstract class NetworkPhysicsManager : MonoBehaviour, INetworkPhysicsManager
{
    // The copy of another client's vehicle follows the network: the physics of its pieces is turned off.
    public void ConfigureRemoteVehicle(GameObject remoteVehicle)
    {
        foreach (Transform part in remoteVehicle.GetComponentsInChildren<Transform>(true))
        {
            if (IsPhysicsPiece(part.gameObject))
            {
                DoPhysicsConfiguration(part.gameObject);
            }
        }
    }

    // Stops the piece's scripts (its bodies, shapes and constraints among them) and makes its rigid body kinematic.
    protected virtual void DoPhysicsConfiguration(GameObject remotePhysicsGo)
    {
        foreach (Behaviour behaviour in remotePhysicsGo.GetComponents<Behaviour>())
        {
            behaviour.enabled = false;
        }
        foreach (Rigidbody body in remotePhysicsGo.GetComponents<Rigidbody>())
        {
            body.isKinematic = true;
        }
    }

    protected abstract bool IsPhysicsPiece(GameObject go);
}
