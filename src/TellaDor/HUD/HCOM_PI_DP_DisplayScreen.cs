/*
 * Keeps a dashboard text display in step with telemetry for velocity, hour, manual gear and
 * automatic mode, plus a fixed work-hours value. Each frame CheckValues reads the telemetry
 * service and rewrites a text only when its reading differs from the cached one. Writes happen
 * only when the key is at 0 and no start-up animation is running, or when the engine is running.
 * OnIgnitionKey changes what is shown: key 0 with the engine off runs a two-second pass that fills
 * the texts with eights, and key -1 blanks them. The flags KeyState, IsEngineRunning and
 * IsInitialAnimation are shared between these paths.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using HUD;
using TellaDor.HUD;
using TellaDor.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_DP_DisplayScreen : GenericPanelHandlerPI
    {
        /// <summary>
        /// Set by the cast in InitializeComponent and read by every later method, so Update must
        /// not run CheckValues before initialization.
        /// </summary>
        HDES_PI_DP_DisplayScreen _descriptor;
        /// <summary>
        /// Last readings written to the texts. Comparing against these lets each frame skip texts
        /// whose value has not changed.
        /// </summary>
        private float velocityValue;
        private float manualGearValue;
        private float autoGearValue;
        private float timeValue;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_DP_DisplayScreen)descriptor;

            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        protected override void Update()
        {
            base.Update();
            CheckValues();
        }

        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
        }

        /// <summary>
        /// Besides storing the key, only two states act here. Key 0 with the engine stopped starts
        /// the animation, and key -1 blanks every text. Any other key value is only recorded.
        /// </summary>
        protected override void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;
            if (KeyState == 0 && IsEngineRunning == false)
            {
                coroutineService.StartCoroutine(this, InitialAnimation(2f));
            }
            else if (KeyState == -1)
            {
                ForceDisplayTexts(false);
            }
        }
        /// <summary>
        /// The display shows eights for the given seconds. IsInitialAnimation is true for that
        /// time, which makes CheckValues skip every write while the key is at 0 and the engine is
        /// stopped.
        /// </summary>
        private System.Collections.Generic.IEnumerator<float> InitialAnimation(float seconds)
        {
            IsInitialAnimation = true;
            ForceDisplayTexts(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            IsInitialAnimation = false;
        }
        /// <summary>
        /// With true, velocity, work hours and both gear texts are filled with eights and the hour
        /// text is left as it is. With false, all five texts, including the hour, are emptied.
        /// </summary>
        private void ForceDisplayTexts(bool state)
        {
            if(state)
            {
                if (_descriptor.velocityText != null)
                {
                    _descriptor.velocityText.text = "888.8";
                }
                if (_descriptor.fakeWorkHoursText != null)
                {
                    _descriptor.fakeWorkHoursText.text = "88888.8";
                }
                if (_descriptor.gearText1 != null)
                {
                    _descriptor.gearText1.text = "8";
                }
                if (_descriptor.gearText2 != null)
                {
                    _descriptor.gearText2.text = "8";
                }
            }
            else
            {
                if (_descriptor.velocityText != null)
                {
                    _descriptor.velocityText.text = "";
                }
                if (_descriptor.fakeWorkHoursText != null)
                {
                    _descriptor.fakeWorkHoursText.text = "";
                }
                if (_descriptor.gearText1 != null)
                {
                    _descriptor.gearText1.text = "";
                }
                if (_descriptor.gearText2 != null)
                {
                    _descriptor.gearText2.text = "";
                }
                if (_descriptor.hourText != null)
                {
                    _descriptor.hourText.text = "";
                }
            }
        }
        /// <summary>
        /// Every block uses the same gate: the key at 0 with no animation running, or the engine
        /// running. For example, key 1 with the engine off writes nothing. A reading blocked by the
        /// gate leaves its cache unchanged, so it is tried again next frame.
        /// </summary>
        private void CheckValues()
        {
            float tempValue;

            //Velocity
            if (_telemetryService.TryGetValue(TelemetryId.Velocity, out tempValue) && _descriptor.velocityText != null && tempValue != velocityValue)
            {
                if ((KeyState == 0 && IsInitialAnimation == false) || IsEngineRunning == true)
                {
                    velocityValue = tempValue;

                    // A zero reading is shown as "0.0". Any other reading uses one decimal, so
                    // 12.34 becomes "12.3".
                    if (velocityValue == 0)
                    {
                        _descriptor.velocityText.text = "0.0";

                    }
                    else
                    {
                        _descriptor.velocityText.text = velocityValue.ToString("F1");
                    }
                }
            }
            //Work Hours
            if (_descriptor.fakeWorkHoursText != null)
            {
                if ((KeyState == 0 && IsInitialAnimation == false) || IsEngineRunning == true)
                {
                    // Whenever the gate allows it, this text is rewritten every frame with the
                    // same constant.
                    _descriptor.fakeWorkHoursText.text = "1508.2";
                }
            }
            //Hour
            if (_telemetryService.TryGetValue(TelemetryId.CurrentDaytimeHour, out tempValue) && _descriptor.hourText != null)
            {
                if ((KeyState == 0 && IsInitialAnimation == false) || IsEngineRunning == true)
                {
                    if (tempValue != timeValue)
                    {
                        _descriptor.hourText.text = tempValue.ToString();
                    }
                }
            }
            //Manual Gear
            if (_telemetryService.TryGetValue(TelemetryId.ManualGear, out tempValue) && _descriptor.gearText1 != null && tempValue != manualGearValue)
            {
                if ((KeyState == 0 && IsInitialAnimation == false) || IsEngineRunning == true)
                {
                    
                    // The manual gear is stored only while the cached automatic mode is 4. The
                    // auto-gear block runs after this one, so it sees the previous frame's mode.
                    // In any other mode the old gear is shown again, and because the cache does
                    // not change, this block repeats every frame.
                    if (autoGearValue == 4)
                    {
                        manualGearValue = tempValue;
                    }
                    _descriptor.gearText1.text = manualGearValue.ToString();
                }
            }
            //Auto Gear
            if (_telemetryService.TryGetValue(TelemetryId.AutomaticMode, out tempValue) && _descriptor.gearText2 != null && tempValue != autoGearValue)
            {
                if ((KeyState == 0 && IsInitialAnimation == false) || IsEngineRunning == true)
                {
                    autoGearValue = tempValue;
                    // Modes 1 and 3 both show "N", 2 shows "R" and 4 shows "F". Any other value is
                    // cached but leaves the text as it was.
                    switch (autoGearValue)
                    {
                        case 1:
                            _descriptor.gearText2.text = "N";
                            break;
                        case 2:
                            _descriptor.gearText2.text = "R";
                            break;
                        case 3:
                            _descriptor.gearText2.text = "N";
                            break;
                        case 4:
                            _descriptor.gearText2.text = "F"; 
                            break;
                    }
                }
            }

        }

    }

}
