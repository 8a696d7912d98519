/*
 * Base for dashboard panels driven by telemetry. InitializeComponent empties the indicator table,
 * lets a subclass refill it through InitDict and AddSprite, then hides every indicator. Update
 * does nothing until a subclass sets Initialized; after that it calls OnIgnitionKey and
 * OnEngineRunning only when the telemetry value differs from the last one seen, then hides
 * everything while KeyState is negative, shows everything during the initial animation, or lets
 * each indicator follow its own telemetry.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    // Base of the dashboard panels: reads the telemetry, follows the ignition key and the engine, shows the indicators.
    public abstract class GenericPanelHandlerPI : MonoBehaviour
    {
        [Inject] protected ITelemetryService _telemetryService;
        [Inject] protected ICoroutineService coroutineService;
        protected Dictionary<TelemetryId, List<Image>> sprites = new Dictionary<TelemetryId, List<Image>>();
        /// <summary>
        /// Nullable so the first initialised Update always differs and reports the key and engine
        /// state once.
        /// </summary>
        private int? _lastKeyState;
        private bool? _lastEngineRunning;

        protected bool Initialized { get; set; }
        protected int KeyState { get; set; }
        protected bool IsEngineRunning { get; set; }
        protected bool IsInitialAnimation { get; set; }

        public virtual void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            sprites.Clear();
            InitDict();
            SetInitialValues();
        }

        protected virtual void Update()
        {
            if (!Initialized)
            {
                return;
            }

            // Without an ignition-key value the current KeyState is the fallback, so no change is
            // reported.
            int keyState = GetValue(TelemetryId.IgnitionKey, KeyState);
            if (keyState != _lastKeyState)
            {
                _lastKeyState = keyState;
                OnIgnitionKey(keyState);
            }

            bool isEngineRunning = GetValue(TelemetryId.EngineRunning, IsEngineRunning);
            if (isEngineRunning != _lastEngineRunning)
            {
                _lastEngineRunning = isEngineRunning;
                OnEngineRunning(isEngineRunning);
            }

            // Reads KeyState as stored by OnIgnitionKey, so an override that skips the base call
            // keeps the old state here.
            if (KeyState < 0)
            {
                ForceDisplayIndicators(false);
            }
            else if (IsInitialAnimation)
            {
                ForceDisplayIndicators(true);
            }
            else
            {
                DisplayIndicators(false);
            }
        }

        protected virtual void InitDict()
        {
        }

        protected virtual void SetInitialValues()
        {
            ForceDisplayIndicators(false);
        }

        protected virtual void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;
        }

        protected virtual void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
        }

        // Shows each indicator as its telemetry says (state where there is none).
        protected virtual void DisplayIndicators(bool state)
        {
            // Copies the keys first so an ApplyOnPanel override may change the table without
            // breaking the loop.
            foreach (TelemetryId id in new List<TelemetryId>(sprites.Keys))
            {
                ApplyOnPanel(id, GetValue(id, state ? 1f : 0f));
            }
        }

        protected virtual void ForceDisplayIndicators(bool state)
        {
            foreach (List<Image> images in sprites.Values)
            {
                foreach (Image image in images)
                {
                    SetActive(image, state);
                }
            }
        }

        protected virtual void ApplyOnPanel(TelemetryId id, float value)
        {
            if (!sprites.ContainsKey(id))
            {
                return;
            }

            foreach (Image image in sprites[id])
            {
                // Convert turns any nonzero float into true: 0.2 shows the image, 0 hides it.
                SetActive(image, (bool)ParseDataToT(value, typeof(bool)));
            }
        }

        protected void AddSprite(TelemetryId id, Image image)
        {
            if (!sprites.ContainsKey(id))
            {
                sprites[id] = new List<Image>();
            }

            sprites[id].Add(image);
        }

        protected void SetActive(Image image, bool state)
        {
            image.gameObject.SetActive(state);
        }

        protected float NeedleValueFor(TelemetryId id)
        {
            return GetValue(id, 0f);
        }

        protected T GetValue<T>(TelemetryId id, T defaultValue)
        {
            // Convert rounds for integer types, half to even: an ignition reading of 1.6 gives 2,
            // and 2.5 also gives 2.
            return _telemetryService.TryGetValue(id, out float value) ? (T)ParseDataToT(value, typeof(T)) : defaultValue;
        }

        protected object ParseDataToT(float value, Type type)
        {
            return Convert.ChangeType(value, type);
        }
    }
}
