/*
 * Links a particle detector to a deformable terrain and re-raises particle counts through the
 * OnMassVariation event. The terrain comes from the inspector or from SetDeformableTerrain. If it
 * is still unset, Start or InitParticlesDetector looks it up in the scene. Start then calls the
 * virtual Initialize, which subclasses override.
 */
using AGXUnity.Model;
using UnityEngine;
using TellaDor.Services;
using Zenject;

public class AGXParticlesDetector : MonoBehaviour
{
    public DeformableTerrain terrain;

    public delegate void MassVariation(float val);
    public event MassVariation OnMassVariation;


    private IDeformableTerrainsOperationsService _deformableTerrainsService;


    public virtual void Initialize()
    {
    }


    public void CallOnMassVariation(float value)
    {
        // Subclasses call this with the current particle count, and subscribers such as
        // ShovelManager turn that count into load.
        OnMassVariation(value);
    }


    // Start is called before the first frame update
    void Start()
    {
        if (!terrain)
        {
            terrain = FindAnyObjectByType<DeformableTerrain>();
            if (terrain)
            {
                print("AGXParticlesDetector.Start: Terrain found: " + terrain);
            }
            else
            {
                print("AGXParticlesDetector.Start: Terrain not found");
            }
        }

        Initialize();
    }


    public void InitParticlesDetector()
    {

        if (!terrain)
        {
            terrain = FindAnyObjectByType<DeformableTerrain>();
            if (terrain)
            {
                print("AGXParticlesDetector.InitParticlesDetectorFromTM: Terrain found: " + terrain);
            }
            else
            {
                print("AGXParticlesDetector.InitParticlesDetectorFromTM: Terrain not found");
            }
        }

    }


    public void SetDeformableTerrain(DeformableTerrain deformableTerrain)
    {
        terrain = deformableTerrain;

        print(gameObject.name + " AGXParticlesDetector Terrain asigned " + terrain);


    }
}
