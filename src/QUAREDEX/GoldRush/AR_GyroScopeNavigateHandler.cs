/*
 * Turns the camera by the device gyroscope attitude. It can ease small rotation changes and snap
 * to large ones.
 */
namespace QUAREDEX.GoldRush
{
    using UnityEngine;

    public class AR_GyroScopeNavigateHandler : AbstractCameraHandler
    {
        [System.Serializable]
        private class NavigationSmoothData
        {
            [SerializeField] private bool _isEnabled = true;
            [SerializeField] private float _angleThresthold = 15;
            [SerializeField] private float _angleSmoothTime = 15;

            public bool IsEnabled { get { return _isEnabled; } }
            public float AngleThresthold { get { return _angleThresthold; } }
            public float AngleSmoothTime { get { return _angleSmoothTime; } }
        }

        [SerializeField] private NavigationSmoothData _navigationSmoothData;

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
                ProcessNavigation();
            }
        }

        private void ProcessNavigation()
        {
            // Negating z and w converts the gyroscope's right-handed attitude into Unity's
            // left-handed rotation.
            Quaternion targetRotation = Input.gyro.attitude;
            Quaternion finalRotation = new Quaternion(targetRotation.x, targetRotation.y, -targetRotation.z, -targetRotation.w);
            if (_navigationSmoothData.IsEnabled)
            {
                float delta = Quaternion.Angle(transform.localRotation, finalRotation);
                // Example: with smooth time 15 at 0.016 s per frame, Slerp moves about 24% of the
                // remaining angle. Any difference at or above the threshold snaps straight to the
                // target.
                if (delta < _navigationSmoothData.AngleThresthold)
                {
                    transform.localRotation = Quaternion.Slerp(transform.localRotation, finalRotation, Time.deltaTime * _navigationSmoothData.AngleSmoothTime);
                }
                else
                {
                    transform.localRotation = finalRotation;
                }
            }
            else
            {
                transform.localRotation = finalRotation;
            }

        }
    }
}
