/*
 * Tracks how full a vehicle bucket is and shows or spills sand to match. Particle counts from the
 * detector arrive through OnMassVariation, and CalculateWeight turns them into load, normalized
 * load and percent. SetNearestSandMound shows the sand-mound model for a given percent and records
 * whether the load is falling. On remote vehicles, Update then spawns particles from the emptying
 * generator while the controller reports unloading.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;
using AGXUnity.Model;


public class ShovelManager : BaseVehicleComponent, ILoadManager
{
    public AGXParticlesDetector detector;
    public DeformableTerrain terrain;
    [SerializeField] private ShovelLoadParameters shovelLoadParameters;
    [SerializeField] private ParticlesParameters particlesParameters;
    [SerializeField] private GameObject[] sandMounds;
    [SerializeField] private EmptyingParticleGenerator emptying;
    [SerializeField] private WheelLoaderController wheelLoaderController;
    [SerializeField] private ExcavatorController excavatorController;
    [SerializeField] private float minAngleToEmptying;
    [SerializeField] private float bucketHalfWidth;
    [SerializeField][Range(0, 10)]private int numOfParticlesToDowloadPerFrame;
    [SerializeField] private GameObject SandAmountGO;

    private float currentLoad;
    private float loadPercent;
    private int currentNumOfParticles;
    private int maxNumOfParticles;

    public float LoadValueNormalized { get; private set; }

    private float currentTime;
    private float intervalToCheckEmptying;
    private bool _isRemoteVehicle;




    private bool _isDownloading;


    /// <summary>
    /// Must be called before use, because it subscribes to the detector and sets the particle
    /// capacity. For a local vehicle it also hides the sand-amount object.
    /// </summary>
    public void InitializedByService(DeformableTerrain deformableTerrain, bool isRemoteVehicle)
    {
        _isRemoteVehicle = isRemoteVehicle;
        if (!_isRemoteVehicle)
        {
            SandAmountGO.SetActive(false);
        }
        terrain = deformableTerrain;

        ShovelManagerInitializer();

    }

    void ShovelManagerInitializer()
    {
        detector.OnMassVariation += OnMassVariation;

        currentLoad = loadPercent = currentNumOfParticles = 0;
        // Capacity is max load divided by particle weight, truncated, e.g. 5000 / 2.4 = 2083.3
        // gives 2083 particles.
        maxNumOfParticles = (int)(shovelLoadParameters.maxLoadWeight / particlesParameters.particleWeight);

        CalculateWeight();

        HideSandMound();

        // At 1 ms, this interval is reached on practically every frame.
        intervalToCheckEmptying = 0.001f;

    }

    private void Update()
    {
        if (_isRemoteVehicle)
        {
            UpdateEmptying();
        }

    }

    private void OnDestroy()
    {
        detector.OnMassVariation -= OnMassVariation;
    }

    void OnMassVariation(float numOfParticlesInShovel)
    {
        currentNumOfParticles = (int)numOfParticlesInShovel;
        CalculateWeight();

    }

    /// <summary>
    /// E.g. 1000 particles of 2.5 give a load of 2500, which with a 5000 maximum is 0.5 normalized
    /// and 50 percent. Counts above capacity go past 1 and 100.
    /// </summary>
    void CalculateWeight()
    {
        currentLoad = (currentNumOfParticles * particlesParameters.particleWeight);
        LoadValueNormalized = currentLoad / shovelLoadParameters.maxLoadWeight;
        loadPercent = LoadValueNormalized * 100;
    }


    public float GetCurrentLoad()
    {
        return currentLoad;
    }

    public float GetCurrentLoadPercent()
    {
        return loadPercent;
    }

    public float GetMaxLoad()
    {
        return shovelLoadParameters.maxLoadWeight;
    }

    public float GetOptimalLoad()
    {
        return shovelLoadParameters.maxLoadWeight;
    }

    public float GetOptimalLoadPercent()
    {
        return loadPercent;
    }

    public int GetCurrentNumOfParticles()
    {
        return currentNumOfParticles;
    }

    public int GetMaxPatricles()
    {
        return maxNumOfParticles;
    }

    public float GetOptimalLoadInTons()
    {
        return GetOptimalLoad() / 1000;
    }





    public void SetPercentBucket(float percent)
    {
    }

    public void ResetContent()
    {
    }

    public void Set25PercentBucket()
    {
    }

    public void Set50PercentBucket()
    {
    }

    public void Set75PercentBucket()
    {
    }

    public void Set100PercentBucket()
    {
    }

    public float GetPercentBucket()
    {
        return 0f;
    }

    public void SetNearestSandMound(float value)
    {
        // Marks the bucket as emptying when the new percent is below the stored one, and
        // loadPercent is overwritten with the new value at the end.
        _isDownloading = (value < loadPercent);


        // E.g. 30 is below 45 but not below 25, so it shows mound 2. A value below 2 hides all
        // mounds, and 105 or more picks index 6, which hides every mound if the array is shorter
        // than seven.
        if (value < 2)
        {
            HideSandMound();
        }
        else if (value < 10)
        {
            SetSandMound(0);
        }
        else if (value < 25)
        {
            SetSandMound(1);
        }
        else if (value < 45)
        {
            SetSandMound(2);
        }
        else if (value < 65)
        {
            SetSandMound(3);
        }
        else if (value < 85)
        {
            SetSandMound(4);
        }
        else if (value < 105)
        {
            SetSandMound(5);
        }
        else
        {
            SetSandMound(6);
        }

        loadPercent = value;
    }

    public void SetSandMound0()
    {
        SetSandMound(0);
    }

    public void SetSandMound20()
    {
        SetSandMound(1);
    }

    public void SetSandMound40()
    {
        SetSandMound(2);
    }

    public void SetSandMound60()
    {
        SetSandMound(3);
    }

    public void SetSandMound80()
    {
        SetSandMound(4);
    }

    public void SetSandMound100()
    {
        SetSandMound(5);
    }

    public void SetSandMound120()
    {
        SetSandMound(6);
    }

    public void HideSandMound()
    {
        for (var i = 0; i < sandMounds.Length; i++)
        {
            sandMounds[i].SetActive(false);
        }
    }

    /// <summary>
    /// Loops over all mounds so that at most the one at idx stays active.
    /// </summary>
    private void SetSandMound(int idx)
    {
        for (var i = 0; i < sandMounds.Length; i++)
        {
            sandMounds[i].SetActive(i == idx);
        }
    }


    public bool IsEmpty()
    {
        // Reads loadPercent, which SetNearestSandMound may have set after the last weight
        // calculation.
        return GetCurrentLoadPercent() <= 0;
    }

    void UpdateEmptying()
    {
        // A wheel loader controller takes precedence over an excavator controller, and with
        // neither set the bucket never counts as unloading.
        bool IsUnloading = false;

        if (wheelLoaderController != null)
        {
            IsUnloading = wheelLoaderController.IsUnloading;
        }
        else if (excavatorController != null)
        {
            IsUnloading = excavatorController.IsUnloading;
        }

        if (_isDownloading && IsUnloading)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= intervalToCheckEmptying)
            {
                currentTime = 0;

                // Spawns up to numOfParticlesToDowloadPerFrame particles at random x/z offsets
                // within ±bucketHalfWidth of the emptying point. Once the percent is 0 or less, it
                // stops generation instead.
                for (int i = 0; i < numOfParticlesToDowloadPerFrame; i++)
                {
                    if (!IsEmpty())
                    {
                        Vector3 pos = emptying.transform.position;
                        float x = UnityEngine.Random.Range(-bucketHalfWidth, bucketHalfWidth);
                        float z = UnityEngine.Random.Range(-bucketHalfWidth, bucketHalfWidth);

                        pos.x += x;
                        pos.z += z;

                        emptying.GenerateParticleAt(pos);
                    }
                    else
                    {
                        emptying.StopParticlesGenaration();
                    }
                }
            }

        }
    }

}
