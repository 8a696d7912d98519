/*
 * Shows dump and machine state. Four images (up, down, lock, floating) are registered in InitDict
 * and switched through ApplyOnPanel. Three texts show the dump position, the load percentage and
 * the pitch. Each frame Update runs CheckValues, which reads each telemetry id, compares it with
 * its cached field and redraws only on change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services.Telemetry;
using TellaDor.Effects;
using TellaDor.HUD;
using TellaDor.Tools;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_DP_PerformanceInfo : GenericPanelHandlerPI
    {
        private HDES_PI_DP_PerformanceInfo _descriptor;
        /// <summary>
        /// The -10 start values make the first real reading count as a change. The bool-style
        /// fields below start at 0, so their first ApplyOnPanel call comes with the first nonzero
        /// reading.
        /// </summary>
        private float tolvaDegreesValue = -10f;
        private float groundInclinationValue = -10f;
        private float tolvaLoadValue = -10f;
        private float lockValue;
        private float floatImage;
        private float upValue;
        private float downValue;
      

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_DP_PerformanceInfo) descriptor;

            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        protected override void InitDict()
        {
            if (_descriptor.lockImage != null)
            {
                AddSprite(TelemetryId.DumpFixed, _descriptor.lockImage);
            }

            if (_descriptor.floatImage != null)
            {
                AddSprite(TelemetryId.FloatingMode, _descriptor.floatImage);
            }
            if (_descriptor.upImage != null)
            {
                AddSprite(TelemetryId.DumpUp, _descriptor.upImage);
            }
            if (_descriptor.downImage != null)
            {
                AddSprite(TelemetryId.DumpDown, _descriptor.downImage);
            }
        }

        protected override void Update()
        {
            CheckValues();
        }


        /// <summary>
        /// The value is turned into a bool with ParseDataToT, and every image registered under the
        /// id is set to it. An id not registered in InitDict does nothing.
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

            //Up
            if (_telemetryService.TryGetValue(TelemetryId.DumpUp, out tempValue) && _descriptor.upImage != null && tempValue != upValue)
            {
                upValue = tempValue;

                ApplyOnPanel(TelemetryId.DumpUp, upValue);
            }

            //Down
            if (_telemetryService.TryGetValue(TelemetryId.DumpDown, out tempValue) && _descriptor.downImage != null && tempValue != downValue)
            {
                downValue = tempValue;

                ApplyOnPanel(TelemetryId.DumpDown, downValue);
            }    
            
            //Lock
            if (_telemetryService.TryGetValue(TelemetryId.DumpFixed, out tempValue) && _descriptor.lockImage != null && tempValue != lockValue)
            {
                lockValue = tempValue;

                ApplyOnPanel(TelemetryId.DumpFixed, lockValue);
            }

            //Tolva Degrees
            if (_telemetryService.TryGetValue(TelemetryId.DumpPosition, out tempValue) && _descriptor.tolvaDegreesText != null && tempValue != tolvaDegreesValue)
            {
                tolvaDegreesValue = tempValue;

                // The reading is multiplied by 100 and given two decimals, so 0.25 becomes
                // "25.00º".
                _descriptor.tolvaDegreesText.text = (tolvaDegreesValue * 100).ToString("F2") + "º";
            }

            //Float Image
            if (_telemetryService.TryGetValue(TelemetryId.FloatingMode, out tempValue) && _descriptor.floatImage != null && tempValue != floatImage)
            {
                floatImage = tempValue;
                ApplyOnPanel(TelemetryId.FloatingMode, floatImage);
            }

            // Tolva load Text.
            if (_telemetryService.TryGetValue(TelemetryId.CurrentLoadingPercent, out tempValue) && tempValue != tolvaLoadValue)
            {
                tolvaLoadValue = tempValue;

                // The load reading is used as is, not scaled, so 42.5 becomes "LOADED 42.50%".
                _descriptor.tolvaLoadText.text = "LOADED " + tolvaLoadValue.ToString("F2") + "%";
            }

            //Ground inclination
            if (_telemetryService.TryGetValue(TelemetryId.Pitching, out tempValue) && tempValue != groundInclinationValue)
            {
                groundInclinationValue = tempValue;

                // Pitch is also shown unscaled, with two decimals and a percent sign.
                _descriptor.groundInclinationText.text = groundInclinationValue.ToString("F2") + "%";
            }
        }
    }

}
