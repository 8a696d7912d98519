/*
 * Shows drivetrain state from telemetry. The automatic gear lights one image out of a set, and the
 * preselected and manual gears are shown as numbers in two texts. Each frame Update runs
 * CheckValues, which compares each reading with a cached value and redraws only on change.
 * ApplyOnPanel toggles the images registered for a telemetry id according to a value read as a
 * bool.
 */
using UnityEngine.UI;
using TellaDor.HUD;
using TellaDor.Services.Telemetry;
using TMPro;

namespace TellaDor.HUD
{
    public class HCOM_PI_DP_DriveTrainGear : GenericPanelHandlerPI
    {
        HDES_PI_DP_DriveTrainGear _descriptor;
        /// <summary>
        /// The -10 start values make sure the first real reading counts as a change and is drawn.
        /// </summary>
        private float gearValue = -10f;
        private float programValue = -10f;
        private float gearText;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_DP_DriveTrainGear)descriptor;

            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        protected override void Update()
        {
            CheckValues();
        }


        /// <summary>
        /// The float is turned into a bool with ParseDataToT, and then every image registered under
        /// the id is set to that state. An id with no registration does nothing.
        /// </summary>
        protected override void ApplyOnPanel(TelemetryId id, float value)
        {
            var boolValue = (bool) ParseDataToT(value, typeof(bool));

            if (!sprites.ContainsKey(id))
            {
                return;
            }

            foreach (var sprite in sprites[id])
            {
                SetActive(sprite, boolValue);
            }
        }

        private void CheckValues()
        {
            float tempValue;

            //Gear Drive
            if (_telemetryService.TryGetValue(TelemetryId.AutomaticGear, out tempValue) && gearValue != tempValue)
            {
                // Readings 1 to 6 each hide all gear images and then show one: 1→5, 2→4, 3→3, 4→2,
                // 5→0, 6→1. So gearImages needs at least six entries. Any other reading leaves the
                // images unchanged, but it is still cached below.
                switch (tempValue)
                {
                    case 1:
                        foreach (Image image in _descriptor.gearImages)
                        {
                            SetActive(image, false);
                        }
                        SetActive(_descriptor.gearImages[5], true);
                        break;
                    case 2:
                        foreach (Image image in _descriptor.gearImages)
                        {
                            SetActive(image, false);
                        }
                        SetActive(_descriptor.gearImages[4], true);
                        break;
                    case 3:
                        foreach (Image image in _descriptor.gearImages)
                        {
                            SetActive(image, false);
                        }
                        SetActive(_descriptor.gearImages[3], true);
                        break;
                    case 4:
                        foreach (Image image in _descriptor.gearImages)
                        {
                            SetActive(image, false);
                        }
                        SetActive(_descriptor.gearImages[2], true);
                        break;
                    case 5:
                        foreach (Image image in _descriptor.gearImages)
                        {
                            SetActive(image, false);
                        }
                        SetActive(_descriptor.gearImages[0], true);
                        break;
                    case 6:
                        foreach (Image image in _descriptor.gearImages)
                        {
                            SetActive(image, false);
                        }
                        SetActive(_descriptor.gearImages[1], true);
                        break;
                }
                gearValue = tempValue;
            }

            //Programmed gear
            if (_telemetryService.TryGetValue(TelemetryId.PreselectedGear, out tempValue) && _descriptor.programText != null && tempValue != programValue)
            {
                programValue = tempValue;

                _descriptor.programText.text = programValue.ToString();
            }

            //Manual Gear
            if (_telemetryService.TryGetValue(TelemetryId.ManualGear, out tempValue) && _descriptor.gearText != null && tempValue != gearText)
            {
                gearText = tempValue;

                _descriptor.gearText.text = gearText.ToString();
            }
        }
    }

}
