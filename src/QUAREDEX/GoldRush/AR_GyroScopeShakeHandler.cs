/*
 * Detects two things from device sensors: when the camera points downward, which makes the device
 * "ready", and when the device is shaken while ready. It raises events for both. Ready and
 * not-ready events fire only when the state changes. Shake events fire on every frame that detects
 * one while ready. The Raise methods let other code fire the same events by hand.
 */
namespace QUAREDEX.GoldRush
{
    using UnityEngine;
    using System;

    public class AR_GyroScopeShakeHandler : AbstractCameraHandler
    {

        [System.Serializable]
        private class ShakeData
        {
            [SerializeField] private float _readyThrestold;
            [SerializeField] private float _minAccelerationTresthold;
            [SerializeField] private float _dotThreshold;

            public float ReadyThresthold { get { return _readyThrestold; } }
            public float MinAccelerationThresthold { get { return _minAccelerationTresthold; } }
            public float DotThesthold { get { return _dotThreshold; } }
        }

        [SerializeField] private ShakeData _shakeData;

        /// <summary>
        /// Each event starts with an empty delegate, so invoking it never hits a null event.
        /// </summary>
        public event Action OnDeviceReadyForShake = delegate { };
        public event Action OnDeviceNotReadyForShake = delegate { };
        public event Action OnDeviceShakeEvent = delegate {  };

        private Vector2 _lastShakeAxis = Vector2.down;
        /// <summary>
        /// This starts false, so the first ready frame raises OnDeviceReadyForShake, and no
        /// not-ready event fires until the device has been ready once.
        /// </summary>
        private bool _lastReadyForShake;

        public override void Init()
        {
            base.Init();
            Input.gyro.enabled = true;
        }

        public override void DeInit()
        {
            Input.gyro.enabled = false;
        }

        public override void Process()
        {
            if (IsActive)
            {
                ProcessShakeMode();
            }
        }

        private void ProcessShakeMode()
        {
            bool isReady = IsReadyForShake();
            if (isReady)
            {
                if (isReady != _lastReadyForShake)
                {
                    OnDeviceReadyForShake();
                    _lastReadyForShake = isReady;
                }

                if (CheckForShake())
                {
                    OnDeviceShakeEvent();
                }
            }
            else
            {
                if (isReady != _lastReadyForShake)
                {
                    OnDeviceNotReadyForShake();
                    _lastReadyForShake = isReady;
                }
            }
        }

        /// <summary>
        /// The device is ready when the camera's forward axis is close to straight down. Example: a
        /// threshold of 0.8 means within about 37° of vertical.
        /// </summary>
        public bool IsReadyForShake()
        {
            float dot = Vector3.Dot(transform.forward, Vector3.down);

            if (dot > _shakeData.ReadyThresthold)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the x and y parts of acceleration are used. A shake counts when the new direction
        /// deviates enough from the last recorded shake direction, which starts as down. Example:
        /// DotThreshold 0 needs a turn of 90° or more. Each detected shake becomes the new
        /// reference direction.
        /// </summary>
        private bool CheckForShake()
        {
            Vector2 currentShakeAxys = Input.acceleration;

            float dot = Vector2.Dot(currentShakeAxys.normalized, _lastShakeAxis.normalized);

            if (dot <= _shakeData.DotThesthold)
            {
                _lastShakeAxis = currentShakeAxys;
                return true;
            }
            return false;
        }

        public void RaiseOnShakeEvent()
        {
            OnDeviceShakeEvent();
        }

        public void RaiseReadyForShakeEvent()
        {
            OnDeviceReadyForShake();
        }

        public void RaiseNotReadyForShakeEvent()
        {
            OnDeviceNotReadyForShake();
        }
    }
}
