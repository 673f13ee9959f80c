/*
 * Scene view for the mound being searched. Setting TargetMound passes the mound to the child
 * MoundIndicator cached in Awake. Tapped moves the tap particle system to the tap point and emits
 * a fixed burst.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
	public class MoundSearchingView : MonoBehaviour
	{
	    #region Properties

	    private MoundIndicator _indicator;

		private Mound _activeMound;
		[SerializeField] private ParticleSystem _moundTapParticles;
		[SerializeField] private int _emitParticlesAmount;
	    #endregion

        private void Awake()
		{
			_indicator = GetComponentInChildren<MoundIndicator>();
		}

		public Mound TargetMound
		{
			get { return _activeMound; }
			set
			{
				_activeMound = value;
				_indicator.AssignMound(_activeMound);
			}
		}
	    
        public void Tapped(Vector3 tapPoint)
		{
		    _moundTapParticles.transform.position = tapPoint;
            _moundTapParticles.Emit(_emitParticlesAmount);
		}
		

	}
}
