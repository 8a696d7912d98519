/*
 * Tracks how many terrain soil particles one region of a bucket holds and shows the fill by moving
 * bone transforms and tinting an optional collider mesh. After Initialize supplies the manager,
 * capacity and index, contacts between soil particles and this area's geometry remove the particle
 * from the terrain and count it. A new particle stays here, goes to a connected area that is
 * emptier by enough, or, when this area is full, is handed to the manager for distribution. Count
 * changes are reported to the manager through AddParticle and DiscountParticle.
 */
using System.Linq;
using AGXUnity;
using AGXUnity.Collide;
using AGXUnity.Model;
using agx;
using UnityEngine;
using UnityEngine.Animations;

public class BuckektArea : ScriptComponent
{
    [SerializeField] private float visualHeightMod = 1f;
    public bool fxPaticlesEnable;
    /// <summary>
    /// Neighbouring areas that may receive particles when this one is fuller than them by the
    /// manager's percentage threshold.
    /// </summary>
    [SerializeField] private BuckektArea[] connectedAreas;
    [SerializeField] private Transform[] boneReference;
    [SerializeField] private ParticleSystem[] fxParticles;
    /// <summary>
    /// Particle count at which the area is full; with zero, the float division in
    /// UpdateFillingPercent yields NaN or infinity.
    /// </summary>
    public int capacity;
    public bool isFull = false;
    public float nFillingValue;
    [SerializeField] private float fillingPercent;
    [SerializeField] public int particlesContained;
    [SerializeField] private bool allowRefuseParticles = false;

    private BucketManager bucketManager;
    private Uuid geometryUUID;
    private Renderer childRenderer;
    public int index;
    /// <summary>
    /// Bone local positions captured at Initialize, used to undo all fill offsets.
    /// </summary>
    private Vector3[] boneInitialPos;
    private bool _initialized;

    protected override bool Initialize()
    {
        // Contact checks compare against this native geometry id.
        geometryUUID = GetComponent<Shape>().GetInitialized<Shape>().NativeGeometry.getUuid();
        return true;
    }

    public void Initialize(BucketManager bucketManager, int capacity, int index)
    {
        this.bucketManager = bucketManager;
        this.index = index;
        this.capacity = capacity;
        nFillingValue = 0f;
        fillingPercent = 0f;
        particlesContained = 0;

        // Rest poses must be captured before any particle moves the bones.
        boneInitialPos = new Vector3[boneReference.Length];
        for (int i = 0; i < boneReference.Length; i++)
        {
            boneInitialPos[i] = boneReference[i].localPosition;
        }

        childRenderer = GetComponentInChildren<MeshRenderer>();
        // The collider mesh is visible only when the manager asks to show colliders.
        childRenderer.enabled = bucketManager.showCollider;

        _initialized = true;
    }
    
    public void CheckParticlesCollisions(agxCollide.Space space, agx.Physics.ParticleGeometryContact contact)
    {
        // Counts only after the manager-aware Initialize, while the bucket is not full, and only
        // for this area's geometry; a failed terrain removal adds nothing.
        if (_initialized && !bucketManager.IsFull() && space.getGeometry(contact.getGeometry()).getUuid().EqualWith(geometryUUID))
        {
            var terrainSystem = bucketManager.terrain.Native.getSoilSimulationInterface().getGranularBodySystem();
            if (terrainSystem.removeParticle(terrainSystem.getParticle(contact.getParticleId())))
            {
                RequestAddParticle();
            }
        }
    }

    public bool IsEmpty()
    {
        return (particlesContained == 0);
    }

    public void RequestAddFromOtherArea()
    {
        if (!bucketManager.IsFull())
        {
            AddParticle();
        }
    }

    public void RequestAddParticle()
    {
        if (!bucketManager.IsFull())
        {
            // A full area delegates to the manager; otherwise an emptier neighbour may take the
            // particle, and it stays here only if none qualifies.
            if (isFull)
            {
                //if this area is full request distribution to the manager
                bucketManager.DistributeParticlesFromManager(index);
            }
            else if (!SharingParticlesWithConnectedAreas())
            {
                //else, if this area is not full, add the particle in this area
                AddParticle();
            }
        }
    }

    public void ResetBucketArea()
    {
        if (!_initialized)
        {
            return;
        }

        nFillingValue = 0f;
        fillingPercent = 0f;
        particlesContained = 0;
        ResetBonePosition();
        isFull = false;

        if (bucketManager.showCollider)
        {
            UpdateColliderMaterial();
        }
    }

    public void SetParticleContained(int numOfParticles)
    {
        if (!_initialized)
        {
            return;
        }

        // Sets the count directly and places the bones from rest instead of stepping them; the
        // manager is notified once, whatever the count.
        particlesContained = numOfParticles;
        UpdateFillingPercent();
        SetBonePositionBecauseOfContained();
        bucketManager.AddParticle();
    }

    public void RemoveParticle()
    {
        if (!IsEmpty())
        {
            particlesContained--;
            UpdateFillingPercent();
            DecreaseBoneAndColliderHeight();

            if (bucketManager.showCollider)
            {
                UpdateColliderMaterial();
            }

            bucketManager.DiscountParticle();

            // Reaching empty snaps the bones to rest, clearing any remainder left by the
            // per-particle steps.
            if (IsEmpty())
            {
                ResetBonePosition();
            }
        }
        else
        {
            ResetBonePosition();
        }
    }

    private void ResetBonePosition()
    {
        if (!_initialized)
        {
            return;
        }

        // The null-conditional length makes the loop skip when no bones are assigned.
        for (int i = 0; i < boneReference?.Length; i++)
        {
            boneReference[i].localPosition = boneInitialPos[i];
        }
    }

    private void SetBonePositionBecauseOfContained()
    {
        ResetBonePosition();
        for (int i = 0; i < boneReference?.Length; i++)
        {
            // Offsets scale with the count along the parent's up and forward axes, forward using a
            // fixed 0.6 instead of visualHeightMod. Example: step 0.01, mod 1 and 50 particles
            // move each bone 0.5 up and 0.3 forward.
            boneReference[i].Translate(transform.parent.up *
                                       (bucketManager.AreaHeightIncresedPerParticle * visualHeightMod *
                                        particlesContained), Space.World);
            boneReference[i].Translate(transform.parent.forward *
                                       (bucketManager.AreaHeightIncresedPerParticle * 0.6f *
                                        particlesContained), Space.World);
        }

    }

    private void AddParticle()
    {
        if (!isFull)
        {
            particlesContained++;
            bucketManager.AddParticle();

            if (fxPaticlesEnable && fxParticles != null && fxParticles.Length != 0)
            {
                foreach (var part in fxParticles)
                {
                    if (part && !part.isEmitting)
                    {
                        part.Play();
                    }
                }
            }
            
            // Example: with capacity 120, the 120th particle marks the area full.
            isFull = (particlesContained >= capacity);
            UpdateFillingPercent();
            
            IncreaseBoneAndColliderHeight();

            if (bucketManager.showCollider)
            {
                UpdateColliderMaterial();
            }
        }
    }

    private void IncreaseBoneAndColliderHeight()
    {
        for (int i = 0; i < boneReference.Length; i++)
        {
            // Each particle raises the bones along world up, unlike the count-based placement,
            // which uses the parent's axes.
            boneReference[i].Translate(
                Vector3.up * bucketManager.AreaHeightIncresedPerParticle * visualHeightMod,
                Space.World);
        }
    }

    private void DecreaseBoneAndColliderHeight()
    {
        for (int i = 0; i < boneReference.Length; i++)
        {
            boneReference[i].Translate(
                -Vector3.up * bucketManager.AreaHeightIncresedPerParticle * visualHeightMod,
                Space.World);
        }

    }

    private void UpdateColliderMaterial()
    {
        var mat = childRenderer.material;
        if (!isFull)
        {
            Color c = mat.color;
            // The blue channel shows the fill fraction from 0 to 1, so 25 percent gives 0.25.
            c.b = fillingPercent / 100;
            mat.color = c;
        }
        else
        {
            mat.color = Color.red;
        }
    }

    private void UpdateFillingPercent()
    {
        // Example: 30 particles with capacity 120 give 0.25 and 25 percent.
        nFillingValue = (float)particlesContained / (float)capacity;
        fillingPercent = nFillingValue * 100;
        isFull = (particlesContained >= capacity);
    }

    private bool SharingParticlesWithConnectedAreas()
    {
        //run in all connected areas to check if there is any area with much difference from this to give to
        foreach (var area in connectedAreas)
        {
            // The first neighbour in array order that is emptier by at least the threshold gets
            // the particle; e.g. 40 percent here, 20 there and a threshold of 15 qualifies.
            if ((fillingPercent - area.fillingPercent) >= bucketManager.maxPercentDif)
            {
                area.RequestAddFromOtherArea();
                return true;
            }
        }

        return false;
    }

    private void AddToEmptiestConnectedArea()
    {
        //run in all connected areas to check wich one is the emptiest to add in this one

        BuckektArea emptiest = connectedAreas[0];
        // Starts from the first neighbour, so connectedAreas must not be empty; on ties the
        // earlier area is kept.
        foreach (var area in connectedAreas)
        {
            if (emptiest.particlesContained > area.particlesContained)
            {
                emptiest = area;
            }
        }

        // If even the emptiest neighbour is full, the manager distributes instead.
        if (!emptiest.isFull)
        {
            emptiest.RequestAddFromOtherArea();
        }
        else
        {
            bucketManager.DistributeParticlesFromManager(index);
        }
    }
}
