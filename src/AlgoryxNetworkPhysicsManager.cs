/*
 * Specializes the network physics manager for Algoryx vehicles: it keeps the base physics
 * configuration and decides which game objects count as physics pieces.
 */
using VehicleDynamics.AGX;

/// <summary>
/// Class that sets and syncs a network physics in Algoryx implementation
/// </summary>
public class AlgoryxNetworkPhysicsManager : NetworkPhysicsManager
{
    #region Configurable Members

    #endregion

    #region Serialized Members

    #endregion

    #region Non Serialized Members

    #endregion

    #region Non Serializable Members

    #endregion

    #region Private Members

    #endregion

    #region MonoBehaviours Callbacks

    #endregion

    #region Interface Callbacks

    #endregion

    #region Public Methods

    protected override void DoPhysicsConfiguration(UnityEngine.GameObject remotePhysicsGo)
    {
        // Adds nothing beyond the base configuration.
        base.DoPhysicsConfiguration(remotePhysicsGo);
    }

    protected override bool IsPhysicsPiece(UnityEngine.GameObject go)
    {
        // An object counts when it carries either the VPP integration component or the Algoryx
        // internal interfaces component.
        return (go.GetComponent<VPPIntegration>().IsNotNull()
                || go.GetComponent<AlgoryxInternalInterfaces>().IsNotNull());
    }

    #endregion

    #region Heredity Methods


    #endregion

    #region Private Methods

    #endregion
}
