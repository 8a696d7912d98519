/*
 * Tracks whether the shovel touches a deformable terrain through one public flag that the contact
 * callback sets and the separation callback clears. Injection through Init builds a list holding
 * the shovel and waits for the terrain service's ready event. On that event the handler
 * unsubscribes, adds every deformable terrain from the service, and registers contact and
 * separation callbacks for the shovel together with those terrains. Scenes named with "test_scene"
 * additionally register the inspector array in Start.
 */
using agx;
using AGXUnity;
using AGXUnity.Collide;
using System.Collections.Generic;
using Zenject;
using TellaDor.Services;
using UnityEngine.SceneManagement;
using Rigidbody = UnityEngine.Rigidbody;
using AGXUnity.Model;

/// <summary>
/// Check collision contact between materials
/// </summary>
public class AGXCollisionWithTerrain : UnityEngine.MonoBehaviour
{
    private IDeformableTerrainsOperationsService _deformableMeshesOperations;
    [UnityEngine.SerializeField]  private  ScriptComponent[] objectToCheckCollision; // objectToCheckCollision.geometry from the script component are going to be concidered on this class
    public ScriptComponent shovel;

    /// <summary>
    /// The shovel comes first, and the deformable terrains are appended when the service reports
    /// ready.
    /// </summary>
    private List<ScriptComponent> components; // List to add shovel and all terrains
    public bool inContact;

    // Right components to register on contact.
    protected void Start()
    {
        if (SceneManager.GetActiveScene().name.Contains("test_scene"))
        {
            Simulation.Instance.ContactCallbacks.OnContact(OnContact, objectToCheckCollision);
            Simulation.Instance.ContactCallbacks.OnSeparation(OnSeparation, objectToCheckCollision);
        }
    }
    private void InitContact()
    {
        Simulation.Instance.ContactCallbacks.OnContact(OnContact, components.ToArray());
        Simulation.Instance.ContactCallbacks.OnSeparation(OnSeparation, components.ToArray());
    }

    [Inject]
    private void Init(IDeformableTerrainsOperationsService deformableMeshesOperations)
    {
        // This creates the list that FillList later extends, so it has to run before the ready
        // event is subscribed.
        InitList();
        _deformableMeshesOperations = deformableMeshesOperations;
        _deformableMeshesOperations.OnServiceReady += OnDeformableMeshesOperationsServiceReady;
    }

    private void OnDeformableMeshesOperationsServiceReady(IService service)
    {
        // Removing the handler before filling keeps a repeated ready event from adding the
        // terrains twice.
        _deformableMeshesOperations.OnServiceReady -= OnDeformableMeshesOperationsServiceReady;
        var terrains = _deformableMeshesOperations.GetDeformableTerrains();
        FillList(terrains);
        InitContact();
    }

  

    /// <summary>
    /// Triggered when a collision occurs
    /// </summary>
    /// <param name="contactData">Contact data</param>
    /// <returns></returns>
    public virtual bool OnContact(ref ContactData contactData)
    {
        // This single flag is shared by every registered pair: a contact anywhere sets it, and a
        // separation anywhere clears it.
        inContact = true;
        return false;
    }

    public virtual void OnSeparation(SeparationData separationData)
    {
        inContact= false;
    }

    void InitList()
    {
        components = new List<ScriptComponent>();
        components.Add(shovel);
    }

    void FillList(List<DeformableTerrain> lista)
    {
        foreach (var item in lista)
        {
            components.Add(item);
        }
    }
}
