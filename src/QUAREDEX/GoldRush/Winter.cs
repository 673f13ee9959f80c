/*
 * Runs a mining countdown followed by a winter period and keeps both across app restarts. Update
 * drives the cycle: WAITING until the level is activated, MINING while unpaused game time counts
 * down, WINTER until a wall-clock end time passes, then ENDED. Mining is stored as remaining
 * seconds but winter as an absolute DateTime, so winter keeps elapsing while the app is closed.
 * Game states call ResetState to rearm the cycle and read IsWinterActive to decide when to enter
 * or leave the winter screen.
 */
using System;
using UnityEngine;

namespace QUAREDEX.GoldRush
{

    public class Winter : SingletonMonoBehaviour<Winter>
    {
		[Tooltip("Time for mining before winter in seconds")]
		public float MiningDuration;
        
		[Tooltip("Winter duration in seconds")]
        public float WinterDuration;
        public float PriceToSkip;
    
        public ParticleSystem SnowGenerator;
        public FrostEffect FrostOnCamera;
    
		private float _miningTimeLeft;
        private DateTime _winterUntil;
        
        private GameProgress _progress;

        public float MiningTimeLeft
        {
            // Reports zero during winter, because the countdown was already refilled when winter
            // began.
            get { return IsWinterActive ? 0 : _miningTimeLeft; }
        }
        public bool IsWinterActive
        {
            // Depends only on the end time, not on _activeState, so a restored WinterUntil in the
            // future counts as active right after loading.
            get { return DateTime.Now < _winterUntil; }
        }
        public TimeSpan TimeUntilWinterEnd
        {
            get { return _winterUntil - DateTime.Now; }
        }

        public static event System.Action OnWinterStart;
        public static event System.Action OnWinterEnd;
		
        private void OnEnable()
        {
            if (PlayerPrefs.HasKey("MiningTimeLeft"))
            {
                _miningTimeLeft = PlayerPrefs.GetFloat("MiningTimeLeft");
            }
            else
            {
                _miningTimeLeft = MiningDuration;
            }

			string winterUntilStr = PlayerPrefs.GetString ("WinterUntil");
			// A missing key reads as 0, which is ENDED.
			_activeState = (WinterState)PlayerPrefs.GetInt ("WinterState");
            
            try
            {
                // When the saved text does not parse, winter is treated as already over.
                _winterUntil = DateTime.Parse (winterUntilStr);
            }
            catch (FormatException)
            {
                _winterUntil = DateTime.Now;
            }

            Debug.Log (_activeState);
        }

        private void Start()
        {
            _progress = GameModel.Instance.Progress;
        }

        private void OnDisable()
        {
            PlayerPrefs.SetFloat("MiningTimeLeft", _miningTimeLeft);
			PlayerPrefs.SetString ("WinterUntil", _winterUntil.ToString ());
			PlayerPrefs.SetInt ("WinterState",(int)_activeState);
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                PlayerPrefs.SetFloat("MiningTimeLeft", _miningTimeLeft);
				PlayerPrefs.SetString ("WinterUntil", _winterUntil.ToString ());
				PlayerPrefs.SetInt ("WinterState",(int)_activeState);
            }
        }

        private void OnApplicationFocus(bool focus)
        {
            if (!focus)
            {
                PlayerPrefs.SetFloat("MiningTimeLeft", _miningTimeLeft);
				PlayerPrefs.SetString ("WinterUntil", _winterUntil.ToString ());
				PlayerPrefs.SetInt ("WinterState", (int)_activeState);
            }
        }
     
        private enum WinterState
        {
            ENDED,
            WAITING,
            MINING,
            WINTER
        }

        WinterState _activeState;

        private void Update()
        {
            switch (_activeState)
            {
                case WinterState.WAITING:
                    if (_progress.IsLevelActivated)
                    {
                        _activeState = WinterState.MINING;
                        Debug.Log("Winter: MINING");
                    }
                    break;
                case WinterState.MINING:
                    // Pausing stops the countdown, but the expiry check below still runs.
                    if (!GameModel.IsPaused)
                    {
                        _miningTimeLeft -= Time.deltaTime;
                    }
                    if (_miningTimeLeft < 0f)
                    {
                        // For example, with MiningDuration 120 and WinterDuration 60, winter
                        // starts after 120 unpaused seconds, lasts 60 real seconds from now, and
                        // the next mining round is refilled to 120.
                        _winterUntil = DateTime.Now.AddSeconds(WinterDuration);
                        _miningTimeLeft = MiningDuration;
                        _activeState = WinterState.WINTER;
                        Debug.Log("Winter: WINTER");                                                                        
						if (OnWinterStart != null) 
						{
							OnWinterStart ();
						}						
                    }
                    break;
                case WinterState.WINTER:
                    if (!IsWinterActive)
                    {
                        _activeState = WinterState.ENDED;
                        Debug.Log("Winter: ENDED");
						if (OnWinterEnd != null) 
						{
							OnWinterEnd ();
						}						
                    }
                    break;
            }
        }

        public void ResetState()
        {
            // Leaves an ongoing winter untouched; ENDED, WAITING and MINING all return to WAITING
            // and keep the remaining mining time.
            if (_activeState != WinterState.WINTER)
            {
                _activeState = WinterState.WAITING;
            }
        }

        public void Clear()
        {
            _activeState = WinterState.ENDED;
            _miningTimeLeft = MiningDuration;
            _winterUntil = DateTime.Now;
        }
		
        /// <summary>
        /// Unlike ResetState, this refills the countdown and ends any winter immediately.
        /// </summary>
        public void StartMiningCounter()
        {
            _miningTimeLeft = MiningDuration;
            _winterUntil = DateTime.Now;
            _activeState = WinterState.WAITING;
            Debug.Log("Winter: WAITING");
        }
    }
}
