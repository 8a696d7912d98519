/*
 * Each frame, steering, retarder and auto-retarder telemetry are turned into HUD changes. The
 * steer position rotates an image and sets a degrees text, the manual retarder moves a slider and
 * a percentage text, and the auto-retarder mode becomes an ON/OFF text. Each value is redrawn only
 * when it differs from its cached field.
 */
using HUD;
using TellaDor.Services.Telemetry;
using TellaDor.HUD;
using TMPro;
using TellaDor.Tools;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_DP_SteeringRetarder : GenericPanelHandlerPI
    {
        private HDES_PI_DP_SteeringRetarder _descriptor;
        private float steeringDegrees;
        private float retarderValue;
        private float autoRetarderValue;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_DP_SteeringRetarder)descriptor;

            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        protected override void Update()
        {
            CheckValues();
        }
        private void CheckValues()
        {
            float tempValue;
            //Steer Position
            if (_telemetryService.TryGetValue(TelemetryId.SteerPosition, out tempValue) && _descriptor.steeringImage != null && _descriptor.steeringDegreesText != null && tempValue != steeringDegrees)
            {
                steeringDegrees = tempValue;
                OnSteerPosition(steeringDegrees);
            }
            //Retarder Slider
            if (_telemetryService.TryGetValue(TelemetryId.ManualRetarder, out tempValue) && _descriptor.retarderSlider != null && _descriptor.retarderPercentageText != null && tempValue != retarderValue)
            {
                retarderValue = tempValue;

                _descriptor.retarderSlider.value = retarderValue;

                // The slider takes the raw reading, while the text scales it, so 0.35 shows
                // "35.00%".
                _descriptor.retarderPercentageText.text = (retarderValue * 100).ToString("F2") + "%";
            }
            //NRMS Mode
            if (_telemetryService.TryGetValue(TelemetryId.AutoRetarderMode, out tempValue) && _descriptor.autoRetarderText != null && tempValue != autoRetarderValue)
            {
                autoRetarderValue = tempValue;

                // Only a reading of exactly 1 shows "ON". Every other value shows "OFF".
                if(autoRetarderValue == 1)
                {
                    _descriptor.autoRetarderText.text = "ON";
                }
                else
                {
                    _descriptor.autoRetarderText.text = "OFF";
                }
                   
            }
        }
        private void OnSteerPosition(float data)
        {
            SetWheelPosition(data);
            SetDegreesText(data);
        }
        public void SetWheelPosition(float data)
        {
            // The reading is scaled by maxValueRot and negated, then set as a world rotation about
            // Z. For example, 0.5 with maxValueRot 90 gives -45 degrees.
            var tempRotationZ = -1f * data * _descriptor.maxValueRot;

            _descriptor.steeringImage.transform.rotation = Quaternion.Euler(0f, 0f, tempRotationZ);
        }
        public void SetDegreesText(float data)
        {
            _descriptor.steeringDegreesText.text = data.ToString("F2");
        }
    }

}
