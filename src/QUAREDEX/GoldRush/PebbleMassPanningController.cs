/*
 * Lowers a pebble pile as the level rises and sets a shader cutoff value on its materials.
 * SetLevel turns the level ratio into a target height and a cutoff for every child renderer's
 * material; Update eases the local y toward that target each frame, and a zero level snaps the
 * pile back to the top.
 */
using System.Collections.Generic;
using Sirenix.Serialization;
using UnityEngine;
using Random = UnityEngine.Random;

namespace QUAREDEX.GoldRush
{
    public class PebbleMassPanningController : AbstractMassPanningController
    {
        [SerializeField]
        private float _minLayersHeight;

        [SerializeField]
        private float _maxLayersHeight;

        [SerializeField]
        private float _minCutoutFactor;
        
        [SerializeField]
        private float _maxCutoutFactor;

        [SerializeField]
        private float _fallingSpeed;

        private List<Material> _pebbleMaterials;

        private Vector3 _currentPosition;
        
        private float _currentLevelFactor;

        private float _targetLevel;

        private Transform _transform;
  

        private void Awake()
        {
            _transform = transform;
            // With the factor still zero, this starts the target at _maxLayersHeight.
            _targetLevel = Mathf.Lerp(_maxLayersHeight, _minCutoutFactor, _currentLevelFactor);

            _pebbleMaterials = new List<Material>();
            // Materials are gathered once here, so renderers added later get no cutoff updates.
            foreach (Renderer r in GetComponentsInChildren<Renderer>())
            {
                _pebbleMaterials.Add(r.material);
            }
        }

        private void Update()
        {
            _currentPosition = _transform.localPosition;
            // Covers a fraction deltaTime * _fallingSpeed of the remaining gap each frame, e.g.
            // 0.02 * 5 = 10%, so the motion slows as it nears the target.
            _currentPosition.y = Mathf.Lerp(_currentPosition.y, _targetLevel, Time.deltaTime * _fallingSpeed);
            _transform.localPosition = _currentPosition;
        }

        public override void SetLevel (float currentLevel, float maxLevel)
        {
            _currentLevelFactor = currentLevel/maxLevel;
            // Lerp clamps the factor to 0..1: level 3 of 4 gives 0.75, so with heights 0 and 2 the
            // target is 2 + (0 - 2) * 0.75 = 0.5.
            _targetLevel = Mathf.Lerp(_maxLayersHeight, _minLayersHeight, _currentLevelFactor);
            
            float cutoffFactor = Mathf.Lerp(_minCutoutFactor, _maxCutoutFactor, _currentLevelFactor);
            
            for (int i=0; i<_pebbleMaterials.Count; i++)
            {
                _pebbleMaterials[i].SetFloat("_CutoffFactor", cutoffFactor);
            }

            // An empty level jumps straight to the top instead of easing up.
            if (Mathf.Approximately(_currentLevelFactor,0))
            {
                Reset();
            }
        }

        private void Reset()
        {
            _currentPosition = _transform.localPosition;
            _currentPosition.y = _maxLayersHeight;
            _transform.localPosition = _currentPosition;
        }

        public override void Shake()
        {
        }
        
        public override void StartControlGravity()
        {
            
        }

        public override void StopControlGravity()
        {
        }
    }
}
