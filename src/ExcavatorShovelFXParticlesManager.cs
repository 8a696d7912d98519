/*
 * Plays excavator shovel dust and debris particle effects in response to mass changes reported by
 * the ShovelManager detector on the dynamics controller object. Start wires the handler only when
 * fxPaticlesEnable is set and both ShovelManager and ExcavatorController are found.
 * OnMassVariation compares each new particle count with the previous one to pick a first-contact,
 * loading or losing-load effect. OnDestroy unsubscribes. The getters forward to those two
 * components, so they need them to have been found.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UIElements;
using VehicleDynamics.AGX;

public class ExcavatorShovelFXParticlesManager : MonoBehaviour
{
    
    public bool fxPaticlesEnable = false;
    [SerializeField] private GameObject dynamicsController;
    [SerializeField] private ParticleSystem fxPaticlesShovelFront;
    [SerializeField] private ParticleSystem fxPaticlesShovelStonesSmoke;
    [SerializeField] private ParticleSystem fxPaticlesShovelAmbiental;
    ShovelManager shovelManager;
    ExcavatorController excavatorController;

    bool isInitialized = false;
    float lastParticlesContained = 0;
    double lastBoomSpeed;
    double boomAngle;
    double bucketAngle;

    protected void Start() {
        // The inspector value at Start decides everything. Setting fxPaticlesEnable true later
        // does not subscribe the handler.
        Initialize(fxPaticlesEnable);
    }

    void Initialize(bool fxPaticlesEnable) {
        this.fxPaticlesEnable = fxPaticlesEnable;
        if (fxPaticlesEnable) {
            shovelManager = dynamicsController.GetComponent<ShovelManager>();
            excavatorController = dynamicsController.GetComponent<ExcavatorController>();
            if (shovelManager) {
                // Subscription happens before the ExcavatorController check. If that check fails,
                // the handler stays attached, but isInitialized stays false and keeps it inert.
                shovelManager.detector.OnMassVariation += OnMassVariation;
            } else {
                Debug.LogError("ShovelFXParticlesManager: Not shovelManager found");
                return;
            }
            if (!excavatorController) {
                Debug.LogError("ShovelFXParticlesManager: Not wheelLoaderController found");
                return;
            }
            isInitialized = true;
            print("ShovelFXParticlesManager initialized");
        }
    }

    private void Update() {
        if (!fxPaticlesEnable) return;
        if (!isInitialized) return;
       
    }

    private void OnMassVariation(float numOfParticlesInShovel) {
        if (!fxPaticlesEnable) return;
        if (isInitialized) {
            // A previous count of zero counts as empty, so any report after that is a first
            // contact. For example, 0 then 50 gives FirstContact, 50 then 40 gives LossingLoad,
            // and 40 then 40 gives GettingLoad, because equal counts take the gain branch.
            if (lastParticlesContained == 0) {
                FirstContact();
            }
            else {
                if (numOfParticlesInShovel < lastParticlesContained) {
                    LossingLoad();
                }
                else {
                    GettingLoad();
                } 
            }
            // Saved after the effect is chosen, so the next event compares against this report.
            lastParticlesContained = numOfParticlesInShovel;
        }
    }

    void GettingLoad() {
        // Each system plays only if assigned and not already emitting, so repeated events do not
        // restart a running effect.
        if (fxPaticlesShovelStonesSmoke)
            if (!fxPaticlesShovelStonesSmoke.isEmitting)
                fxPaticlesShovelStonesSmoke.Play();

        if (fxPaticlesShovelAmbiental)
            if (!fxPaticlesShovelAmbiental.isEmitting)
                fxPaticlesShovelAmbiental.Play();
    }

    void LossingLoad() {
        if (fxPaticlesShovelFront)
            if (!fxPaticlesShovelFront.isEmitting)
                fxPaticlesShovelFront.Play();
    }

    /// <summary>
    /// Plays the same systems as GettingLoad.
    /// </summary>
    void FirstContact() {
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

    /// <summary>
    /// Throws if Start never found a ShovelManager.
    /// </summary>
    public float GetShovelLoadNorm() {
        return shovelManager.GetCurrentLoadPercent();
    }

    public float GetLoadValueNormalized() {
        return shovelManager.LoadValueNormalized;
    }

    /// <summary>
    /// Throws if no ExcavatorController was found.
    /// </summary>
    public float GetBucketAngle() {
        return excavatorController.BucketValue;
    }
}
