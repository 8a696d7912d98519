/*
 * Drives a transmission-temperature needle from telemetry. Initialization completes only once the
 * vehicle service provides static info, either at once or through its OnServiceReady event, and
 * Update does nothing until then. On a change in reading, while the engine runs and the key is at
 * 0 or above, a coroutine turns the needle toward the new value each frame. The static info
 * chooses between a rotation with angles kept in bounds and a raw one. Key -1 returns the needle
 * to 0 through SetInitialValues.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TellaDor.Effects;
using HUD;
using TellaDor.HUD;
using TellaDor.Tools;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_DP_TransmTemp : GenericPanelHandlerPI
    {
        [Inject] private VehicleDynamics.IVehicleService _vehicleService;
        [Inject] private ICoroutineService _coroutineService;
        HDES_PI_DP_TransmTemp _descriptor;
        private IHScreen _screen;
        protected NeedleHandler _needleHandler;
        private VehicleDatabase.UserVehicleHelper _userVehicleHelper;
        private float transmTempValue;

        #region Public methods

        /// <summary>
        /// If the vehicle service is not ready, only the handler is subscribed here. The base
        /// initialization and the Initialized flag then wait for VehicleServiceOnServiceReady.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_DP_TransmTemp)descriptor;
            _screen = screen;

            _needleHandler = new NeedleHandler(5f, _telemetryService, coroutineService);

            //try to retrieve Static Info in case it is already initialized.
            if (_vehicleService.IsServiceReady)
            {
                _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            }
            else
            {
                //if not, subscribe to the OnServiceReady event to retrieve the info when available. (Avoiding Null Reference Exceptions
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            }

            if (_userVehicleHelper != null)
            {
                base.InitializeComponent(screen, descriptor);

                Initialized = true;
            }
        }

        /// <summary>
        /// The handler unsubscribes first so that it runs once. It finishes initialization with the
        /// screen stored in InitializeComponent.
        /// </summary>
        private void VehicleServiceOnServiceReady(IService service)
        {

            _vehicleService.OnServiceReady -= VehicleServiceOnServiceReady;

            _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            base.InitializeComponent(_screen, _descriptor);
            Initialized = true;
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();

            if (ObjectUtil.IsNotNull(_descriptor.transmTempNeedle.Pivot))
            {
                SetTransmTempNeedle(0f);
            }
        }

        /// <summary>
        /// The static info's keepGasolineAngleInBounds flag chooses the coroutine. Each call starts
        /// a new coroutine, and the lambda always returns the value passed to this call.
        /// </summary>
        internal void SetTransmTempNeedle(float value)
        {
            if (_userVehicleHelper.HudData.keepGasolineAngleInBounds)
            {
                _coroutineService.StartCoroutine(this,SimulatedRotation(_descriptor.transmTempNeedle,
                    () => value));
            }
            else
            {
                _coroutineService.StartCoroutine(this,SimulatedReverseRotation(_descriptor.transmTempNeedle,() => value));
            }
        }

        #endregion

        #region Private methods

        private IEnumerator<float> SimulatedReverseRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            float currentValue = needle.Pivot.localEulerAngles.z;
            float destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

                yield return CoroutineUtils.WaitForTheNextFrame();

                currentValue = Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime);
                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }

        /// <summary>
        /// Simulate the Needle rotate at a fixed speed.
        /// </summary>
        private IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            float currentValue = _needleHandler.KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
            float destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

            // The loop runs until the needle is within 0.1 of the target. Each frame it moves a
            // fraction of the remaining gap. For example, if NeedleVelocity times deltaTime is
            // 0.1, a move from 0 to 100 reaches 10, then 19, and so on.
            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = _needleHandler.KeepAngleInBounds(_needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value)));

                yield return CoroutineUtils.WaitForTheNextFrame();

                currentValue = _needleHandler.KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue,
                    _needleHandler.NeedleVelocity * Time.deltaTime));

                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }

        private void OnTransmTemp(float value)
        {
            if (ObjectUtil.IsNull(_descriptor.transmTempNeedle.Pivot))
            {
                return;
            }
            // The needle follows readings only while the engine runs and the key is at 0 or above.
            // Other readings are cached in CheckValues but not shown.
            if (IsEngineRunning && KeyState >= 0)
            {
                SetTransmTempNeedle(value);
            }
        }

        #endregion

        protected override void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;
            // Key 0 or above sends the needle to the current temperature. Key -1 resets it, and
            // other negative values do nothing.
            if (KeyState >= 0)
            {
                if (_descriptor.transmTempNeedle.Pivot)
                {
                    SetTransmTempNeedle(NeedleValueFor(TelemetryId.TransmissionOilTemperature));
                }
            }
            else if (KeyState == -1)
            {
                SetInitialValues();
            }
        }
        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;

            // When the engine starts, the ignition handler runs again with the current key
            // reading, or 0 if there is none, so the needle moves to the current temperature.
            if (IsEngineRunning)
            {
                OnIgnitionKey(GetValue<int>(TelemetryId.IgnitionKey, 0));
            }
        }

        private void CheckValues()
        {
            float tempValue;

            //Transmission Temperature
            if (_descriptor.transmTempNeedle.Pivot && _telemetryService.TryGetValue(TelemetryId.TransmissionOilTemperature, out tempValue) && transmTempValue != tempValue)
            {
                transmTempValue = tempValue;
                OnTransmTemp(tempValue);
            }
        }

        protected override void Update()
        {
            // Before the vehicle service's static info arrives, neither the base update nor
            // CheckValues runs.
            if (!Initialized)
                return;

            base.Update();
            CheckValues();
        }

    }
}
