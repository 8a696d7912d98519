/*
 * Registers contact and separation callbacks with the AGX simulation for the rigid bodies listed
 * in the inspector. Both handlers are virtual and do nothing here, so subclasses supply the
 * reaction.
 */
using AGXUnity;
using Rigidbody = UnityEngine.Rigidbody;
public class AGXCollisionBetweenRigidBodies : UnityEngine.MonoBehaviour
{
    public RigidBody[] rigidBodiesToRegisterCollisionBetween;

    private void Start()
    {
        Simulation.Instance.ContactCallbacks.OnContact(OnContact, rigidBodiesToRegisterCollisionBetween);
        Simulation.Instance.ContactCallbacks.OnSeparation(OnSeparation, rigidBodiesToRegisterCollisionBetween);
    }

    /// <summary>
    /// Triggered when a collision occurs
    /// </summary>
    /// <param name="contactData">Contact data</param>
    /// <returns></returns>
    public virtual bool OnContact(ref AGXUnity.ContactData contactData)
    {
        // Returning false tells AGXUnity that the contact data was not modified.
        return false;
    }

    public virtual void OnSeparation(SeparationData separationData)
    {

    }
}
