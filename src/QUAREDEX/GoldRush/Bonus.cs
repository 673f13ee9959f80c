/*
 * Tracks a timed bonus as an end time in wall-clock time and saves it in PlayerPrefs as a string.
 * It saves on disable, on pause and on focus loss, and reloads it on enable. A missing saved time
 * counts as already expired.
 */
namespace QUAREDEX.GoldRush
{
    using UnityEngine;
    using System;

    public class Bonus : SingletonMonoBehaviour<Bonus>
    {
        public static event Action OnBonusEnds;

        public float BonusDuration;

        /// <summary>
        /// Each frame the bonus is paused, this end time moves later by the frame time, so paused
        /// play does not use up the bonus.
        /// </summary>
        private DateTime _bonusValidUntil;
        private GameProgress _progress;
        /// <summary>
        /// Only a bonus started by StartBonusCounter sets this, so a valid bonus reloaded from
        /// PlayerPrefs never raises OnBonusEnds.
        /// </summary>
        private bool _isActive;
        public bool IsBonusValid
        {
            get
            {
                return DateTime.Now < _bonusValidUntil;
            }
        }
        public DateTime BonusValidUntil { get { return _bonusValidUntil; } }

        private void OnEnable()
        {
            if (PlayerPrefs.HasKey("BonusValidUntil"))
            {
                string value = PlayerPrefs.GetString("BonusValidUntil");
                _bonusValidUntil = DateTime.Parse(value);
            }
            else
            {
                _bonusValidUntil = DateTime.Now;
            }
        }

        private void Start()
        {
            _progress = GameModel.Instance.Progress;
        }

        private void OnDisable()
        {
            PlayerPrefs.SetString("BonusValidUntil", _bonusValidUntil.ToString());
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
               PlayerPrefs.SetString("BonusValidUntil", _bonusValidUntil.ToString());
            }
        }

        void OnApplicationFocus(bool focus)
        {
            if(!focus)
            {
                PlayerPrefs.SetString("BonusValidUntil", _bonusValidUntil.ToString());
            }
        }

        private void Update()
        {
            if (_isActive && GameModel.IsPaused)
            {
                Debug.Log(_bonusValidUntil);
                _bonusValidUntil = _bonusValidUntil.AddSeconds(Time.deltaTime);
            }

            // OnBonusEnds fires once, on the first frame after expiry, because the active flag is
            // cleared before the event.
            if(_isActive && !IsBonusValid)
            {
                _isActive = false;
                if (OnBonusEnds != null)
                    OnBonusEnds();
            }
        }

        /// <summary>
        /// Moving the end time to now makes IsBonusValid false, so a running bonus ends on the next
        /// Update.
        /// </summary>
        public void Clear()
        {
            _bonusValidUntil = DateTime.Now;
        }

        /// <summary>
        /// A call during a valid bonus does not extend it. Example: BonusDuration 60 makes the
        /// bonus valid for 60 seconds from now.
        /// </summary>
        public void StartBonusCounter()
        {
            if (!IsBonusValid)
            {
                _isActive = true;
                _bonusValidUntil = DateTime.Now.AddSeconds(BonusDuration);
            }
        }

        private enum WinterState
        {
            ENDED = 0,
            WAITING = 1,
            MINING = 2,
            WINTER = 3,
        }
    }
}
