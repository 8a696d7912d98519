using System;
using AGXUnity.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using AGXUnity;
using AGXUnity.Collide;
using agxCollide;

/// <summary>
/// BUCKET MANAGER
/// </summary>
public class BucketManager : BaseVehicleComponent,ILoadManager
{
    public bool showCollider; // Shows areas collider
    /// <summary>
    /// Ranges from 0 to 1. LoadPercent holds the same value times 100.
    /// </summary>
    public float LoadValueNormalized { get;  private set; } // Load to deal with load machine
    public float LoadPercent { get; private set; }
    public float AreaHeightIncresedPerParticle { get; private set; }
    public float LoadValue => currentLoad;
    public float MaxLoad => dumperLoadParameters.maxLoadWeight;
   public float OptimalLoad => dumperLoadParameters.optimalLoadWeight;
    public float LoadNormalized => LoadValueNormalized;
    public DeformableTerrain terrain; // Terrain where particles are going to be created

    [SerializeField] private BucketAreasManager bucketAreasManager; // Bucket areas manager
    [SerializeField] private DumperController dumper; // Dumper to get bucket angle
    public RigidBody bucketRB; // Bucket Rigidbody
    [SerializeField] private BucketParticlesDetector bucketParticlesDetector; // Detects when dumper increase particled
    [SerializeField] private ParticlesParameters particlesParameters; // Particles particlesParameters
    [SerializeField] private DumperLoadParameters dumperLoadParameters; // Dumper particlesParameters
    [SerializeField] private float maxHeightDeltaReachesPerArea = 1.5f;// 1.5 meter per area filled
    [SerializeField] private float bucketWidth = 0.5f; // 0.5 meter
    [SerializeField] private Transform rootPrefabTransform;
    [SerializeField] private GameObject[] sandMounds;
    public int maxParticlesAllowed;
   [Range(0,100)]
    public int maxPercentDif; // Colides with max percent alloed, alerta

    private float bucketHalfWidth;
    private int particlesContained;
    private const float intervalToCheckEmptying = 0.1f;
    private const float timeMaxToDownload = 10;  // Check if bucket is enpty every timeMaxToDownload (Seconds)
    private float emptyingCoeficient; // Coeficient to calculate the number of generated particle when the bucket is emptiing. Used to increase the particle emission when the angle is incresed.
    private float currentTime;
    private float emptyBucketWeight;
    private float currentLoad;
    private bool initialized;
    private bool isTestScene;
    private float _percentBucket;

    /// <summary>
    /// loadpercent is a fraction, where 0.5 means half full. It is applied only after
    /// initialization, because it depends on maxParticlesAllowed.
    /// </summary>
    public void InitializedByService(DeformableTerrain deformableTerrain, float loadpercent = 0)
    {
        this.terrain = deformableTerrain;
        print(gameObject.name + " Backet Manager Terrain asigned " + terrain);
        BucketManagerInitalize();
        SetPercentBucket(loadpercent);

    }
    public void InitBucket()
    {
        if (!terrain)
        {
            this.terrain = FindAnyObjectByType<DeformableTerrain>();
            if (terrain)
                print("BucketManager.InitBucketFromEntity: Terrain found: " + terrain);
            else
                print("BucketManager.InitBucketFromEntity: Terrain not found");
        }
        BucketManagerInitalize();

    }
    private  void Start()
    {
        isTestScene = SceneManager.GetActiveScene().name.Contains("test_scene");
        if (isTestScene)
        {
            if (!terrain)
            {
                this.terrain = FindAnyObjectByType<DeformableTerrain>();
                if (terrain)
                    print("BucketManager.Start: Terrain found: " + terrain);
                else
                    print("BucketManager.Start: Terrain not found");
            }
            BucketManagerInitalize();
        }
        
    }

    private void BucketManagerInitalize()
    {
        // On any call after the first, only the content is reset. The limits derived on the first
        // call keep their values.
        if (initialized)
            ResetContent(); 
        else
        {
            // The result is truncated toward zero. For example, 10000 / 30 gives 333.
            maxParticlesAllowed = (int)(this.dumperLoadParameters.maxLoadWeight / this.particlesParameters.particleWeight);
            if (bucketRB)
            {
                // The empty mass is captured once, before any load is added. UpdateBucketWeight
                // adds the load on top of it every frame.
                emptyBucketWeight = bucketRB.MassProperties.Mass.Value;
            }
            currentTime = 0;
            bucketHalfWidth = bucketWidth * 0.5f;
            var numAreas = bucketAreasManager.bucketAreas.Length;
            // Each area gets the rounded-up share. For example, 100 particles over 9 areas gives
            // Ceil(11.1) = 12 per area.
            var maxParticlesAreaAllowed = (int)Mathf.Ceil(maxParticlesAllowed / (float)numAreas); // Max particles allowed along each area
            // The total becomes 12 * 9 = 108, so it can exceed the limit derived from weight.
            maxParticlesAllowed = (maxParticlesAreaAllowed) * numAreas; // Recalculate the total because when divided the result can be float number
            // This is the particle rate in particles per second at a normalized angle of 1. For
            // example, 108 / 10 gives 10.8 per second.
            emptyingCoeficient = maxParticlesAllowed / timeMaxToDownload;
            // For example, 1.5 m divided by 12 particles gives 0.125 m per particle.
            AreaHeightIncresedPerParticle = maxHeightDeltaReachesPerArea / maxParticlesAreaAllowed; // incresed value per particle

            int idx = 0;
            foreach (var area in bucketAreasManager.bucketAreas) // init all areas
            {
                area.Initialize(this, maxParticlesAreaAllowed, idx);
                idx++;
            }
            ResetContent(); // Reset bucket content
            print("Bucketmanager initiallized");
            initialized = true;
        }
    }

    void Update()
    {
        UpdateSuspension(); // Update the load suspensions
        UpdateEmptying(); // Empty bucket if neccessary
        // The weight is derived from particlesContained, so it follows whatever count emptying has
        // left in this frame.
        UpdateBucketWeight(); // Update new weight according with new content
        UpdateLoad(); // Calculate current load
        if (isTestScene) TestAreasCapacity(); // Test can fill capacity
    }
    private void LateUpdate()
    {
       // Particle contacts are read once per frame, after Update. Every contact is offered to
       // every area.
       UpdateCheckParticlesCollion();
    }
    /// <summary>
    /// Update the total amount of particles that the bucket has
    /// </summary>
    private void UpdateParticlesContained()
    {
        particlesContained =  0;
        foreach (var area in bucketAreasManager.bucketAreas) // Add all the particles contained on each bucket area
            particlesContained += area.particlesContained;
    }




    /// <summary>
    /// Test bucket area capacity
    /// </summary>
    void TestAreasCapacity()
    {
        if (Input.GetKeyDown(KeyCode.Keypad0))
            ResetContent();
        if (Input.GetKeyDown(KeyCode.Keypad1))
            Set25PercentBucket();
        if (Input.GetKeyDown(KeyCode.Keypad2))
            Set50PercentBucket();
        if (Input.GetKeyDown(KeyCode.Keypad3))
            Set75PercentBucket();
        if (Input.GetKeyDown(KeyCode.Keypad4))
            Set100PercentBucket();
    }

    /// <summary>
    /// Collision With Particles
    /// </summary>
    void UpdateCheckParticlesCollion()
    {
        // The space is taken from the first area's simulation, so this requires at least one area.
        var spaceObject = bucketAreasManager.bucketAreas[0].GetSimulation().getSpace();

        foreach (var contact in spaceObject.getParticleGeometryContacts())
        {
            foreach (var area in bucketAreasManager.bucketAreas) // on load particle
            {
                area.CheckParticlesCollisions(spaceObject, contact);
            }
        }
    }

    /// <summary>
    /// Resets bucket content
    /// </summary>
    public void ResetContent()
    {
        particlesContained= 0; // reset particle contained in bucket
        _percentBucket= 0; // reset the total percent of the bucket
        foreach (var area in bucketAreasManager.bucketAreas) // Clear content
            area.ResetBucketArea();
        // The count is recomputed from the areas after they are cleared, rather than left at the
        // zero set above.
        UpdateParticlesContained(); // update new particles amount
        UpdateLoad();
    }

    /// <summary>
    /// Set amount of particles
    /// </summary>
    public void SetPercentBucket(float percent)
    {
        
        // Zero takes the reset path instead of dividing by it.
        if(percent == 0)
        {
            ResetContent() ;
            return;
        }
        _percentBucket= percent;

        // Dividing by the reciprocal is the same as multiplying by the fraction. For example, 108
        // / (1 / 0.5) gives 54 particles.
        float bucketPercent = 1.0f / percent;

        SetParticlesContained((int)(maxParticlesAllowed / bucketPercent));
    }
    /// <summary>
    /// Integer division truncates. For example, 99 / 4 gives 24.
    /// </summary>
    public void Set25PercentBucket() => SetParticlesContained(maxParticlesAllowed/4);
    public void Set50PercentBucket() => SetParticlesContained(maxParticlesAllowed/2);
    public void Set75PercentBucket() => SetParticlesContained(3*maxParticlesAllowed/4);
    public void Set100PercentBucket() => SetParticlesContained(maxParticlesAllowed);

    public void HideSandMound()
    {
        for (int i = 0; i < sandMounds.Length; i++)
        {
                sandMounds[i].SetActive(false);
        }
    }


    private void SetSandMound(int idx)
    {
        for (int i = 0; i < sandMounds.Length; i++)
        {

            if (i == idx)
                sandMounds[i].SetActive(true);
            else
                sandMounds[i].SetActive(false);
        }
    }

    /// <summary>
    /// Seven bands of about 14 percent each select mounds 0 to 6. For example, 50 percent selects
    /// mound 3. Only an exact 0 hides them all.
    /// </summary>
    private void UpdateSandMounts()
    {
        // Show/hide the closeer sand mound applying by up/down scale
        if (LoadPercent == 0)
        {
            HideSandMound();
        }
        else if (LoadPercent < 14f)
        {
            SetSandMound(0);
        }
        else if (LoadPercent < 28f)
        {
            SetSandMound(1);
        }
        else if (LoadPercent < 42f)
        {
            SetSandMound(2);
        }
        else if (LoadPercent < 58f)
        {
            SetSandMound(3);
        }
        else if (LoadPercent < 72f)
        {
            SetSandMound(4);
        }
        else if (LoadPercent < 86f)
        {
            SetSandMound(5);
        }
        else
        {
            SetSandMound(6);
        }


    }

   

    /// <summary>
    /// Set the amount of particles contained
    /// </summary>
    /// <param name="particles"></param>
    void SetParticlesContained(int particles)
    {
        // The remainder is dropped. For example, 100 particles over 9 areas gives 11 each, so 99
        // in total.
        int maxParticlesPerArea = particles / bucketAreasManager.bucketAreas.Length;
        foreach (var area in bucketAreasManager.bucketAreas) // Add all the particles contained on each bucket area
            area.SetParticleContained(maxParticlesPerArea);
        UpdateParticlesContained(); // Update new particles amount
        UpdateLoad();
    }

    // Update the bucket weight according with the current load
    void UpdateBucketWeight()
    {
        currentLoad =  particlesContained *particlesParameters.particleWeight;
        if (bucketRB)
        {
            // The mass is rebuilt from the captured empty mass every frame, so the load never
            // accumulates across frames.
            bucketRB.MassProperties.Mass.Value = emptyBucketWeight + currentLoad;
        }
    }

    public bool IsEmpty() => particlesContained == 0;
    /// <summary>
    /// Uses &gt;= so that counts above the limit also count as full.
    /// </summary>
    public bool IsFull() => particlesContained>= maxParticlesAllowed;


    private void UpdateLoad()
    {
        // The result is clamped to the range 0 to 1.
        if (IsFull())
            LoadValueNormalized = 1;
        else if (IsEmpty())
            LoadValueNormalized = 0;
        else
            LoadValueNormalized = (float)particlesContained  / (float)maxParticlesAllowed;
        LoadPercent = LoadValueNormalized * 100;
        // This overwrites the percent with the same 0 to 1 scale that SetPercentBucket takes.
        _percentBucket = LoadValueNormalized;
        UpdateSandMounts();
    }

    /// <summary>
    /// Update emiting particles by the front of the bucket when is emptiing
    /// </summary>
    private void UpdateEmptying()
    {
        // The 0.1 constant serves as both the minimum normalized angle and the timer period.
        if (!IsEmpty() && dumper && dumper.GetNormalizedBucketAngle() > intervalToCheckEmptying)
        {
            currentTime +=  Time.deltaTime ;
            if (currentTime >= intervalToCheckEmptying)
            {
                currentTime = 0;
                // The loop runs once for each whole or partial unit. For example, 10.8 * 0.1 * 0.5
                // = 0.54 creates 1 particle, and 1.08 creates 2.
                var numParticlesToCreateByAngle = emptyingCoeficient * intervalToCheckEmptying * dumper.GetNormalizedBucketAngle();
                for (int i = 0; i < numParticlesToCreateByAngle; i++)  // Generate to times faster or slower the particles depends if the angle is incresed or decresed. Normally there is maxParticlesAllowed (100% Loaded) / timeMaxToDownload (seconds) particles
                {
                    if (!IsEmpty())
                    {

                        var positionGeneration = bucketAreasManager.emptyingParticlesGenerator.transform.position;
                        // Each offset stays within half the bucket width on either side of the
                        // generator.
                        var randomX = UnityEngine.Random.Range(-bucketHalfWidth, bucketHalfWidth); // Generate random particle position along the bucket front in X(Width) and Z (Donw/Up) axis 
                        var randomZ = UnityEngine.Random.Range(-bucketHalfWidth, bucketHalfWidth);
                        positionGeneration.x += randomX;
                        positionGeneration.z += randomZ;
                        bucketAreasManager.emptyingParticlesGenerator.GenerateParticleAt(positionGeneration); // Generete particle  particle
                        ParticleLeftTheBucket(); // discount bucket
                    }
                    else
                    {
                        // This stops the effects as soon as the bucket runs out in the middle of a
                        // batch.
                        bucketAreasManager.emptyingParticlesGenerator.StopParticlesGenaration();
                    }
                }
            }
        }
        else
        {
            bucketAreasManager.emptyingParticlesGenerator.StopParticlesGenaration();
        }
    }


    /// <summary>
    /// increases particle amount from manager
    /// </summary>
    public void AddParticle()
    {
        if (!IsFull())
        {
            // The detector receives the count from before the recount below.
            if (bucketParticlesDetector)
                bucketParticlesDetector.CallOnMassVariation(particlesContained);
            UpdateParticlesContained(); // Update new particles amount
            UpdateLoad();
        }
    }

    /// <summary>
    /// reduces particle amount from manager
    /// </summary>
    public void DiscountParticle()
    {
        if (!IsEmpty())
        {
            if (bucketParticlesDetector)
                bucketParticlesDetector.CallOnMassVariation(particlesContained);
            UpdateParticlesContained(); // Update new particles amount
            UpdateLoad();
        }
    }




    private int areaToDistributeId;
    /// <summary>
    /// The areas are visited round-robin, resuming after the last one used, and the area at index
    /// never receives a particle.
    /// </summary>
    public  void DistributeParticlesFromManager(int index)
    {
        if (!IsFull())
        {
            bool particleAdded = false;
            do
            {
                increaseIndex();
                if (areaToDistributeId == index) // we have check all bucketAreas, now we can stop
                    continue;

                if (!bucketAreasManager.bucketAreas[areaToDistributeId].isFull) // if not full play sand fx
                {
                    bucketAreasManager.bucketAreas[areaToDistributeId].RequestAddParticle();
                    particleAdded = true;
                }
            }
            while (!particleAdded);
        }
    }


    private void increaseIndex()
    {
        // The index wraps back to 0 after the last area.
        areaToDistributeId++;
        if (areaToDistributeId >=bucketAreasManager.bucketAreas.Length)
            areaToDistributeId = 0;
    }
    /// <summary>
    /// Decrease bucket content when a particle is emited from the Emptying Particles Generator
    /// </summary>
    public void ParticleLeftTheBucket()
    {
        // Exactly one particle is removed per call, taken from the lowest-index area that is not
        // empty.
        for (int i = 0; i < bucketAreasManager.bucketAreas.Length; i++)
        {
            if (!bucketAreasManager.bucketAreas[i].IsEmpty())
            {
                bucketAreasManager.bucketAreas[i].RemoveParticle();
                return; // Only discount 1
            }
        }
    }

    /// <summary>
    /// Update dumper done's suspension using a normal relative value for front and rear
    /// </summary>
    private void UpdateSuspension()
    {
        if (dumper)
        {
            // Calculate normalized value for the front areas and the rear areas
            float front = (bucketAreasManager.bucketAreas[0].nFillingValue + bucketAreasManager.bucketAreas[3].nFillingValue + bucketAreasManager.bucketAreas[6].nFillingValue) / 3f;
            float back = (bucketAreasManager.bucketAreas[2].nFillingValue + bucketAreasManager.bucketAreas[5].nFillingValue + bucketAreasManager.bucketAreas[8].nFillingValue) / 3f;
            dumper.dumperSuspensionController.SetSuspensions(front, back);
        }
    }

    public float GetCurrentLoad() => currentLoad;
    public float GetCurrentLoadPercent() => LoadPercent;
    public float GetMaxLoad() => MaxLoad;
    public float GetOptimalLoad() => OptimalLoad;
    /// <summary>
    /// The divisor of 1000 treats weights as kilograms.
    /// </summary>
    public float GetOptimalLoadInTons() => GetOptimalLoad() / 1000.0f;

    /// <summary>
    /// The result exceeds 100 when the load is past the optimal weight.
    /// </summary>
    public float GetOptimalLoadPercent() => currentLoad / OptimalLoad * 100;

    public int GetCurrentNumOfParticles() => particlesContained;
    public int GetMaxPatricles() => maxParticlesAllowed;




    public void SetNearestSandMound(float percent)
    {

    }

    /// <summary>
    /// Returns a value from 0 to 1, unlike LoadPercent, which runs from 0 to 100.
    /// </summary>
    public float GetPercentBucket()
    {
        return _percentBucket;
    }
}
