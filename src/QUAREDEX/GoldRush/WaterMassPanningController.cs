/*
 * Animates the water body used for panning. SetLevel eases the surface height toward a value
 * mapped from the current pan level. Shake runs a coroutine that eases refraction texture size,
 * distortion and wave scale toward their maximums over _waterShakeSmoothTime seconds. Each of
 * these values moves a fraction of the way to its target per call (deltaTime ×
 * _waterShakeSmoothTime), so it only settles when called every frame.
 */
namespace QUAREDEX.GoldRush
{
    using UnityEngine;
    using UnityStandardAssets.Water;
    using System.Collections;

    public class WaterMassPanningController : AbstractMassPanningController
    {
        [SerializeField] private float _minSurfaceHeight;
        [SerializeField] private float _maxSurfaceHeight;
        [SerializeField] private float _minDistortion;
        [SerializeField] private float _maxDistortion;
        [SerializeField] private int _minRefractionResolution;
        [SerializeField] private int _maxRefractionResolution;
        [SerializeField] private float _minWavesScale;
        [SerializeField] private float _maxWavesScale;
        [SerializeField] private float _waterShakeSmoothTime;
        private Water _waterSurface;
        private Material _waterSurfaceMaterial;
        private bool _isShaked;
        private float _timeSinceShake;
        private float _timeToSmooth;
        /// <summary>
        /// Turning this on in the Inspector triggers Shake once on the next Update.
        /// </summary>
        [SerializeField] private bool onShake;


        private void Awake()
        {
            _waterSurface = this.GetComponentInChildren<Water>();
            // Renderer.material gives this renderer its own material instance, so changes here
            // don't reach other users of the shared material.
            _waterSurfaceMaterial = _waterSurface.GetComponent<Renderer>().material;
        }

        private void OnEnable()
        {
            // Each enable resets the surface to the minimum height.
            _waterSurface.transform.localPosition = new Vector3(_waterSurface.transform.localPosition.x,
                _minSurfaceHeight,
                _waterSurface.transform.localPosition.z);
        }

        private void OnDisable()
        {
            // Clearing the flag lets the next Shake start a new coroutine.
            StopAllCoroutines();
            _isShaked = false;
        }

        private void Update()
        {
            if (onShake)
            {
                onShake = false;
                Shake();
            }
        }


        /// <summary>
        /// Pan level 0 maps to _minSurfaceHeight and maxLevel maps to _maxSurfaceHeight.
        /// </summary>
        public override void SetLevel(float currentLevel, float maxLevel)
        {
            ApplyWaterSurfaceLevel(0, maxLevel, currentLevel);
        }

        private void ApplyWaterSurfaceLevel(float minPanLevel, float maxPanLevel, float currentPanLevel)
        {
            Vector3 newPosition = _waterSurface.transform.localPosition;
            float curY = newPosition.y;
            float calculatedY = CalculateRangeValueInsideOtherRange(_minSurfaceHeight, _maxSurfaceHeight, minPanLevel, maxPanLevel, currentPanLevel);
            newPosition.y = Mathf.Lerp(curY, calculatedY, Time.deltaTime * _waterShakeSmoothTime);
            _waterSurface.transform.localPosition = newPosition;
        }

        private void ApplyRefractionResolutionLevel(float minShakeLevel, float maxShakeLevel, float currentShakeLevel)
        {
            float curTextureSize = _waterSurface.textureSize;
            float calculatedTextureSize = CalculateRangeValueInsideOtherRange(_minRefractionResolution,
                _maxRefractionResolution, minShakeLevel, maxShakeLevel, currentShakeLevel);
            // The eased size is cut to an int.
            _waterSurface.textureSize = (int)Mathf.Lerp(curTextureSize, calculatedTextureSize,
                Time.deltaTime * _waterShakeSmoothTime);
        }

        private void ApplyDistortionLevel(float minShakeLevel, float maxShakeLevel, float currentShakeLevel)
        {
            float curDistortion = _waterSurfaceMaterial.GetFloat("_RefrDistort");
            float calculatedDistortion = CalculateRangeValueInsideOtherRange(_minDistortion,
                _maxDistortion, minShakeLevel, maxShakeLevel, currentShakeLevel);
            _waterSurfaceMaterial.SetFloat("_RefrDistort", Mathf.Lerp(curDistortion, calculatedDistortion, Time.deltaTime * _waterShakeSmoothTime));
        }

        private void ApplyWaveScaleLevel(float minShakeLevel, float maxShakeLevel, float currentShakeLevel)
        {
            float curWaveScale = _waterSurfaceMaterial.GetFloat("_WaveScale");
            float calculatedWaveScale = CalculateRangeValueInsideOtherRange(_minWavesScale, _maxWavesScale, minShakeLevel,
                maxShakeLevel, currentShakeLevel);
            _waterSurfaceMaterial.SetFloat("_WaveScale", Mathf.Lerp(curWaveScale, calculatedWaveScale,
                Time.deltaTime * _waterShakeSmoothTime));
        }

        /// <summary>
        /// Each call restarts the timing window. A coroutine that is already running reads these
        /// fields, so repeated shakes extend it instead of starting a second one. StartCoroutine
        /// needs the object active in the hierarchy.
        /// </summary>
        public override void Shake()
        {
            _timeSinceShake = Time.time;
            _timeToSmooth = Time.time + _waterShakeSmoothTime;

            if (!_isShaked && gameObject.activeInHierarchy)
            {
                StartCoroutine(AnimateWaterShakeCoroutine());
                _isShaked = true;
            }
        }

        public override void StartControlGravity()
        {
            //Not supported yet
        }

        public override void StopControlGravity()
        {
            //Not supported yet
        }


        /// <summary>
        /// Linear remap with no clamping: values outside range 2 extrapolate. Example: range 1 of
        /// 0.2–1.0, range 2 of 0–10, and value 5 give 0.5 × 0.8 + 0.2 = 0.6.
        /// </summary>
        private float CalculateRangeValueInsideOtherRange(float minRange1, float maxRange1, float minRange2,
            float maxRange2, float currentValueRange2)
        {
            return ((currentValueRange2 - minRange2) / (maxRange2 - minRange2))*(maxRange1 - minRange1) + minRange1;
        }

        private IEnumerator AnimateWaterShakeCoroutine()
        {
            // The total window always equals _waterShakeSmoothTime. As elapsed time reaches it,
            // the targets approach their maximums and stay there after the loop ends.
            while (Time.time < _timeToSmooth)
            {
                float totalShakeTime = _timeToSmooth - _timeSinceShake;
                float currentShakeTime = Time.time - _timeSinceShake;

                ApplyRefractionResolutionLevel(0, totalShakeTime, currentShakeTime);
                ApplyDistortionLevel(0, totalShakeTime, currentShakeTime);
                ApplyWaveScaleLevel(0, totalShakeTime, currentShakeTime);
                yield return new WaitForEndOfFrame();
            }
            _isShaked = false;
        }
    }
}
