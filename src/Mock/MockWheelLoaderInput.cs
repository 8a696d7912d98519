/*
 * Turns the keyboard into the wheel loader's cabin controls. Each Update overwrites every held
 * input from the current key state, so an input lasts only while its key stays down, and turns
 * each newly pressed button key into one event call. The key fields are public, so a scene can
 * rebind them; held and pressed bindings are read separately, so giving one key both roles drives
 * both.
 */
using System;
using UnityEngine;
using VehicleDynamics;

namespace Mock
{
    /// <summary>
    /// Keyboard stand-in for the wheel loader's cabin: reads the held keys into the inputs each frame and raises
    /// the button events when their key goes down.
    /// </summary>
    public class MockWheelLoaderInput : MonoBehaviour
    {
        #region Key table
        // Held keys (inputs)
        public KeyCode ignitionKey = KeyCode.I;
        public KeyCode throttleKey = KeyCode.W;
        public KeyCode brakeKey = KeyCode.S;
        public KeyCode steerLeftKey = KeyCode.A;
        public KeyCode steerRightKey = KeyCode.D;
        public KeyCode clutchKey = KeyCode.C;
        public KeyCode parkingKey = KeyCode.Space;
        public KeyCode boomUpKey = KeyCode.UpArrow;
        public KeyCode boomDownKey = KeyCode.DownArrow;
        public KeyCode bucketUpKey = KeyCode.LeftArrow;
        public KeyCode bucketDownKey = KeyCode.RightArrow;
        // Pressed keys (events)
        public KeyCode gearUpKey = KeyCode.E;
        public KeyCode gearDownKey = KeyCode.Q;
        public KeyCode leverForwardKey = KeyCode.F;
        public KeyCode leverNeutralKey = KeyCode.N;
        public KeyCode leverReverseKey = KeyCode.R;
        public KeyCode progressiveGearUpKey = KeyCode.X;
        public KeyCode progressiveGearDownKey = KeyCode.Z;
        public KeyCode throttleLockKey = KeyCode.T;
        public KeyCode floatingModeKey = KeyCode.G;
        public KeyCode kickoutBoomButtonKey = KeyCode.Alpha1;
        public KeyCode kickoutBoomSavePosKey = KeyCode.Alpha2;
        public KeyCode kickoutBoomTopKey = KeyCode.Alpha3;
        public KeyCode kickoutBoomBottomKey = KeyCode.Alpha4;
        public KeyCode kickoutBucketButtonKey = KeyCode.Alpha5;
        public KeyCode kickoutBucketSavePosKey = KeyCode.Alpha6;
        public KeyCode kickoutBucketTopKey = KeyCode.Alpha7;
        public KeyCode kickoutBucketBottomKey = KeyCode.Alpha8;
        #endregion

        public bool externalInputsEnabled = true;

        /// <summary>
        /// Public so other components can poll them; Update rewrites them every frame, so a value
        /// set from elsewhere lasts at most until the next Update.
        /// </summary>
        public bool Ignition;
        public float Throttle;
        public float FrontBrake;
        public float Steer;
        public bool Clutch;
        public float Bucket;
        public float Boom;
        public bool Parking;

        /// <summary>
        /// Each fires once per key press, on the frame the key goes down; with no subscriber
        /// nothing happens.
        /// </summary>
        public event Action EventGearUp;
        public event Action EventGearDown;
        public event Action<XEGearBox.LeverGears> EventLeverGearShift;
        public event Action EventProgressiveGearUp;
        public event Action EventProgressiveGearDown;
        public event Action EventToogleThrottleLocked;
        public event Action EventFloatingModeEnableToogle;
        public event Action EventKickoutBoomButtonToogle;
        public event Action EventKickoutBoomSavePos;
        public event Action EventKickoutBoomTopModeActive;
        public event Action EventKickoutBoomBottomModeActive;
        public event Action EventKickoutBucketButtonToogle;
        public event Action EventKickoutBucketSavePos;
        public event Action EventKickoutBucketTopModeActive;
        public event Action EventKickoutBucketBottomModeActive;

        private void Update()
        {
            Ignition = Input.GetKey(ignitionKey);
            // No in-between values: a held key gives exactly 1, otherwise 0.
            Throttle = Input.GetKey(throttleKey) ? 1f : 0f;
            FrontBrake = Input.GetKey(brakeKey) ? 1f : 0f;
            // Right is positive: D alone gives 1, A alone gives -1, both or neither give 0.
            Steer = Axis(steerRightKey, steerLeftKey);
            Clutch = Input.GetKey(clutchKey);
            Parking = Input.GetKey(parkingKey);
            // Up is positive for both arm axes; with the default keys, LeftArrow raises the bucket
            // and RightArrow lowers it.
            Boom = Axis(boomUpKey, boomDownKey);
            Bucket = Axis(bucketUpKey, bucketDownKey);

            Raise(gearUpKey, EventGearUp);
            Raise(gearDownKey, EventGearDown);
            Raise(progressiveGearUpKey, EventProgressiveGearUp);
            Raise(progressiveGearDownKey, EventProgressiveGearDown);
            Raise(throttleLockKey, EventToogleThrottleLocked);
            Raise(floatingModeKey, EventFloatingModeEnableToogle);
            Raise(kickoutBoomButtonKey, EventKickoutBoomButtonToogle);
            Raise(kickoutBoomSavePosKey, EventKickoutBoomSavePos);
            Raise(kickoutBoomTopKey, EventKickoutBoomTopModeActive);
            Raise(kickoutBoomBottomKey, EventKickoutBoomBottomModeActive);
            Raise(kickoutBucketButtonKey, EventKickoutBucketButtonToogle);
            Raise(kickoutBucketSavePosKey, EventKickoutBucketSavePos);
            Raise(kickoutBucketTopKey, EventKickoutBucketTopModeActive);
            Raise(kickoutBucketBottomKey, EventKickoutBucketBottomModeActive);
            // The three lever keys share one event and pass the chosen lever position; pressing
            // two on the same frame raises it twice, in F, N, R order.
            if (Input.GetKeyDown(leverForwardKey))
                EventLeverGearShift?.Invoke(XEGearBox.LeverGears.F);
            if (Input.GetKeyDown(leverNeutralKey))
                EventLeverGearShift?.Invoke(XEGearBox.LeverGears.N);
            if (Input.GetKeyDown(leverReverseKey))
                EventLeverGearShift?.Invoke(XEGearBox.LeverGears.R);
        }

        /// <summary>
        /// Subtracts the negative key from the positive one, so opposing keys cancel to 0.
        /// </summary>
        private static float Axis(KeyCode positive, KeyCode negative)
        {
            return (Input.GetKey(positive) ? 1f : 0f) - (Input.GetKey(negative) ? 1f : 0f);
        }

        /// <summary>
        /// GetKeyDown is true only on the frame the key goes down, so holding the key raises the
        /// handler once.
        /// </summary>
        private static void Raise(KeyCode key, Action handler)
        {
            if (Input.GetKeyDown(key))
                handler?.Invoke();
        }
    }
}
