/*
 * Spins the object held by MixerDescriptor about its local Z axis while the mixer is on, then
 * coasts it to rest after it is switched off. Update chooses between the two: when on, it rotates
 * at the full rotationSpeed; when off after having run, it calls StopMixer each frame. StopMixer
 * lowers actualRotation by deceleration per second until it reaches zero, then sets stopped and
 * clears wasOn, which ends the coasting. SetMixerOn resets the coasting speed to rotationSpeed and
 * clears stopped on every call.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class MixerController : MonoBehaviour, IVehiclePhysicsReliant, IMixer
    {
        
        [SerializeField]
        private bool _mixerOn = false;
        
        private MixerDescriptor _mixerDescriptor;

        public bool MixerOn => _mixerOn;
        public MixerDescriptor mixerDescriptor => _mixerDescriptor;

        public void SetMixerOn(bool state)
        {
            actualRotation = rotationSpeed;
            _mixerOn = state;
            stopped = false;
        }

        public void RotateMixer()
        {
            // Without a descriptor nothing turns, but wasOn is still set, so switching off still
            // counts down.
            if (mixerDescriptor != null)
            {
                _mixerDescriptor.mixerObj.transform.Rotate(0, 0,
                    rotationSpeed * Time.deltaTime);
            }

            // Marks that the mixer has run, so Update knows the coast-down in StopMixer is needed.
            wasOn = true;
        }


        public float rotationSpeed = 100;
        public float deceleration = 10;

        private float actualRotation = 0;
        private bool stopped = true;
        private bool wasOn;


        public void StopMixer()
        {
            // Example: with rotationSpeed 100 and deceleration 10, the coast-down takes about 10
            // seconds of frames.
            if (actualRotation > 0)
            {
                actualRotation -= deceleration * Time.deltaTime;

                if (actualRotation < 0)
                {
                    actualRotation = 0;
                }

                if (mixerDescriptor != null)
                {
                    _mixerDescriptor.mixerObj.transform.Rotate(0, 0,
                        actualRotation * Time.deltaTime);
                }
            }
            else
            {
                stopped = true;
                wasOn = false;
            }
        }
        
        public void SetVehiclePhysics(VehiclePhysics.VehicleBase vehiclebase)
        {
            // The descriptor is looked up among the vehicle's children. When none is found it
            // stays null and rotation is skipped.
            _mixerDescriptor = vehiclebase.GetComponentInChildren<MixerDescriptor>();
            actualRotation = rotationSpeed;
        }

        private void Update()
        {
            if (_mixerOn)
            {
                RotateMixer();
            }
            else
            {
                if (!stopped && wasOn)
                {
                    StopMixer();
                }
            }
        }
    }
}
