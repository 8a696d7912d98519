/*
 * Plays wheel loader bucket particle effects driven by mass changes from the ShovelManager
 * detector, filtered by boom and bucket angles and drive direction. Start runs Init only in scenes
 * whose name contains "test_scene", and in other scenes nothing shown here calls it. Init needs
 * ShovelManager, WheelLoaderController and DriveTrainController on the dynamics controller object.
 * Update caches the boom and bucket joint angles each frame. OnMassVariation compares the particle
 * count with the previous one to choose an effect.
 */
using UnityEngine;
using UnityEngine.Rendering;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Ensemble;

public class ShovelFXParticlesManager : BaseVehicleComponent
{
    
    public bool fxPaticlesEnable = false;
    [SerializeField] private GameObject dynamicsController;
    [SerializeField] private ParticleSystem fxPaticlesShovelFront;
    [SerializeField] private ParticleSystem fxPaticlesShovelStones;
    [SerializeField] private ParticleSystem fxPaticlesShovelStonesSmoke;
    [SerializeField] private ParticleSystem fxPaticlesShovelAmbiental;
    ShovelManager shovelManager;
    WheelLoaderController wheelLoaderController;
    DriveTrainController wheelLoaderDrivetrain;

    bool isInitialized = false;
    float lastParticlesContained = 0;
    double boomAngle;
    double bucketAngle;

    protected void Start() {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("test_scene")) {
            Init();
        }
    }

    public override void Init() {
        if (fxPaticlesEnable) { 
            // Does nothing unless fxPaticlesEnable is already true when Init runs.
            shovelManager =  dynamicsController.GetComponent<ShovelManager>();
            wheelLoaderController = dynamicsController.GetComponent<WheelLoaderController>();
            wheelLoaderDrivetrain = dynamicsController.GetComponent<DriveTrainController>();
            if (shovelManager) {
                // The handler is attached before the controller checks. If a later check fails,
                // isInitialized stays false and the handler ignores events.
                shovelManager.detector.OnMassVariation += OnMassVariation;
            } else {
                Debug.LogError("ShovelFXParticlesManager: Not shovelManager found");
                return;
            }
            if (!wheelLoaderController) {
                Debug.LogError("ShovelFXParticlesManager: Not wheelLoaderController found");
                return;
            }
            if (!wheelLoaderDrivetrain) {
                Debug.LogError("ShovelFXParticlesManager: Not driveTrainController found");
                return;
            }
            isInitialized = true;
            print("ShovelFXParticlesManager initialized");
        }
    }

    private void Update() {
        if (fxPaticlesEnable == false || isInitialized == false)
            return;
        // The angles cached here are what OnMassVariation reads, so its gate uses values from the
        // last Update, not from the moment of the event.
        boomAngle = wheelLoaderController._boomNativePrismatic.getAngle();
        bucketAngle = wheelLoaderController._bucketNativePrismatic.getAngle();
    }

    private void OnMassVariation(float numOfParticlesInShovel) {
        if (fxPaticlesEnable == true && isInitialized == true) {
            if (lastParticlesContained == 0) {
                // Effects for gaining load play only with the boom below 0.40 and the bucket below
                // 0.10. For example, a boom at 0.3 and a bucket at 0.05 plays, while a boom at 0.5
                // skips the effect.
                if (boomAngle < 0.40f && bucketAngle < 0.10f)
                    FirstContact();
            }
            else {
                // Losing load ignores the angle gate.
                if (numOfParticlesInShovel < lastParticlesContained) {
                    LossingLoad();
                }
                else {
                    if (boomAngle < 0.40f && bucketAngle < 0.10f)
                        GettingLoad();
                } 
            }
            // Updated even when the gate blocked the effect, so a skipped first contact is not
            // retried. The next event is then treated as a gain or a loss.
            lastParticlesContained = numOfParticlesInShovel;
        }
    }

    void GettingLoad() {
        // Needs the loader not going forward and moving faster than 0.1. Otherwise nothing plays
        // even when load rises.
        if (!wheelLoaderDrivetrain.IsGoingForward() && wheelLoaderDrivetrain.GetCurrentSpeed() > 0.1f) {
            if (fxPaticlesShovelStones)
                if (!fxPaticlesShovelStones.isEmitting)
                    fxPaticlesShovelStones.Play();

            if (fxPaticlesShovelStonesSmoke)
                if (!fxPaticlesShovelStonesSmoke.isEmitting)
                    fxPaticlesShovelStonesSmoke.Play();

            if (fxPaticlesShovelAmbiental)
                if (!fxPaticlesShovelAmbiental.isEmitting)
                    fxPaticlesShovelAmbiental.Play();
        }
    }

    void LossingLoad() {
        if (fxPaticlesShovelFront)
            if (!fxPaticlesShovelFront.isEmitting)
                fxPaticlesShovelFront.Play();
    }

    /// <summary>
    /// Unlike GettingLoad, there is no drivetrain condition here, only the angle gate in the
    /// caller.
    /// </summary>
    void FirstContact() {
        if (fxPaticlesShovelStones)
            if (!fxPaticlesShovelStones.isEmitting)
                fxPaticlesShovelStones.Play();

        if (fxPaticlesShovelStonesSmoke)
            if (!fxPaticlesShovelStonesSmoke.isEmitting)
                fxPaticlesShovelStonesSmoke.Play();

        if (fxPaticlesShovelAmbiental)
            if (!fxPaticlesShovelAmbiental.isEmitting)
                fxPaticlesShovelAmbiental.Play();
    }

    void OnDestroy() {
        if (shovelManager) {
            shovelManager.detector.OnMassVariation -= OnMassVariation;
        }
    }

    public float GetShovelLoadNorm() {
        return shovelManager.GetCurrentLoadPercent();
    }

    public float GetLoadValueNormalized() {
        return shovelManager.LoadValueNormalized;
    }

    /// <summary>
    /// Returns the controller's BucketValue, not the joint angle cached in Update.
    /// </summary>
    public float GetBucketAngle() {
        return wheelLoaderController.BucketValue;
    }
}
