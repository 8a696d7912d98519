/*
 * Drives a group of indicator images and a dump-status image row. InitDict registers each image
 * present under a telemetry id. DisplayIndicators sets each one from a bool telemetry value, and
 * ForceDisplayIndicators sets them all to a single state. Each frame Update runs the base update
 * and then CheckValues. CheckValues chooses which top-box image shows, using the dump status and
 * the key state.
 */
using TellaDor.HUD;
using TellaDor.Services.Telemetry;
using TellaDor.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_DP_OtherElements : GenericPanelHandlerPI
    {
        HDES_PI_DP_OtherElements _descriptor;
        private float wheelValue;
        private float tractionControlValue;
        /// <summary>
        /// The last dump status shown through the switch in CheckValues.
        /// </summary>
        private float topBoxValue;
        private float machineLockValue;
        private float reverseWarningsValue;
        private float retarderValue;
        private float lockedThrottleValue;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_DP_OtherElements)descriptor;

            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        protected override void Update()
        {
            base.Update();
            CheckValues();
        }

        /// <summary>
        /// Each image present is registered under an id. The wheel and machine-lock images share
        /// GearTortu, and traction control and reverse warnings share Overheating. Anything that
        /// drives one of these ids through the sprites dictionary therefore toggles both of its
        /// images.
        /// </summary>
        protected override void InitDict()
        {
            if (_descriptor.wheelImage != null)
            {
                AddSprite(TelemetryId.GearTortu, _descriptor.wheelImage);
            }

            if (_descriptor.tractionControlImage != null)
            {
                AddSprite(TelemetryId.Overheating, _descriptor.tractionControlImage);
            }

            if (_descriptor.machineLockImage != null)
            {
                AddSprite(TelemetryId.GearTortu, _descriptor.machineLockImage);
            }

            if (_descriptor.reverseWarningsImage != null)
            {
                AddSprite(TelemetryId.Overheating, _descriptor.reverseWarningsImage);
            }

            if (_descriptor.retarderImage != null)
            {
                AddSprite(TelemetryId.AutoRetarderMode, _descriptor.retarderImage);
            }

            if (_descriptor.lockAccekeratorImage != null)
            {
                AddSprite(TelemetryId.LockedThrottle, _descriptor.lockAccekeratorImage);
            }
        }

        /// <summary>
        /// Each image present is shown or hidden by the bool that GetValue returns for its id, with
        /// state passed as the second argument. Here the wheel image follows HandBrake.
        /// </summary>
        protected override void DisplayIndicators(bool state)
        {

            if (ObjectUtil.IsNotNull(_descriptor.wheelImage))
            {
                SetActive(_descriptor.wheelImage, this.GetValue<bool>(TelemetryId.HandBrake, state));
            }

            if (ObjectUtil.IsNotNull(_descriptor.tractionControlImage))
            {
                SetActive(_descriptor.tractionControlImage, this.GetValue<bool>(TelemetryId.Overheating, state));
            }

            if (ObjectUtil.IsNotNull(_descriptor.machineLockImage))
            {
                SetActive(_descriptor.machineLockImage, this.GetValue<bool>(TelemetryId.GearTortu, state));
            }

            if (ObjectUtil.IsNotNull(_descriptor.reverseWarningsImage))
            {
                SetActive(_descriptor.reverseWarningsImage, this.GetValue<bool>(TelemetryId.Overheating, state));
            }

            if (ObjectUtil.IsNotNull(_descriptor.retarderImage))
            {
                SetActive(_descriptor.retarderImage, this.GetValue<bool>(TelemetryId.AutoRetarderMode, state));
            }

            if (ObjectUtil.IsNotNull(_descriptor.lockAccekeratorImage))
            {
                SetActive(_descriptor.lockAccekeratorImage, this.GetValue<bool>(TelemetryId.LockedThrottle, state));
            }
        }

        /// <summary>
        /// Ignores telemetry and sets every image present to the same state.
        /// </summary>
        protected override void ForceDisplayIndicators(bool state)
        {
            if (ObjectUtil.IsNotNull(_descriptor.wheelImage))
            {
                SetActive(_descriptor.wheelImage, state);
            }
            if (ObjectUtil.IsNotNull(_descriptor.tractionControlImage))
            {
                SetActive(_descriptor.tractionControlImage, state);
            }
            if (ObjectUtil.IsNotNull(_descriptor.machineLockImage))
            {
                SetActive(_descriptor.machineLockImage, state);
            }
            if (ObjectUtil.IsNotNull(_descriptor.reverseWarningsImage))
            {
                SetActive(_descriptor.reverseWarningsImage, state);
            }
            if (ObjectUtil.IsNotNull(_descriptor.retarderImage))
            {
                SetActive(_descriptor.retarderImage, state);
            }
            if (ObjectUtil.IsNotNull(_descriptor.lockAccekeratorImage))
            {
                SetActive(_descriptor.lockAccekeratorImage, state);
            }
        }

        private void CheckValues()
        {
            float tempValue;

            //Top Box
            if (_telemetryService.TryGetValue(TelemetryId.DumpStatus, out tempValue))
            {
                // While the key is at 0, the first image is forced on every frame, whatever the
                // reading. topBoxValue is not updated here, so when the key leaves 0, change
                // detection compares against the last value recorded below.
                if (KeyState == 0 && _descriptor.topBoxImages.Length != 0)
                {
                    foreach (Image image in _descriptor.topBoxImages)
                    {
                        SetActive(image, false);
                    }
                    SetActive(_descriptor.topBoxImages[0], true);
                }
                else if (_descriptor.topBoxImages.Length != 0 && tempValue != topBoxValue)
                {
                    topBoxValue = tempValue;
                    // Values 0 to 4 show the image at the same index, so topBoxImages needs at
                    // least five entries. Any other value is recorded, but the images are left as
                    // they were.
                    switch (tempValue)
                    {
                        case 0:
                            foreach (Image image in _descriptor.topBoxImages)
                            {
                                SetActive(image, false);
                            }
                            SetActive(_descriptor.topBoxImages[0], true);
                            break;
                        case 1:
                            foreach (Image image in _descriptor.topBoxImages)
                            {
                                SetActive(image, false);
                            }
                            SetActive(_descriptor.topBoxImages[1], true);
                            break;
                        case 2:
                            foreach (Image image in _descriptor.topBoxImages)
                            {
                                SetActive(image, false);
                            }
                            SetActive(_descriptor.topBoxImages[2], true);
                            break;
                        case 3:
                            foreach (Image image in _descriptor.topBoxImages)
                            {
                                SetActive(image, false);
                            }
                            SetActive(_descriptor.topBoxImages[3], true);
                            break;
                        case 4:
                            foreach (Image image in _descriptor.topBoxImages)
                            {
                                SetActive(image, false);
                            }
                            SetActive(_descriptor.topBoxImages[4], true);
                            break;
                    }
                }
            }
        }
    }

}
