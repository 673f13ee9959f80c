/*
 * One badge in the menu's row of three, driven by Animator triggers. The owner calls one
 * Update...Info method to put the badge in the previous, current, winter, bonus or locked state.
 * Update refreshes the winter countdown and the bonus timer text every frame from the Winter and
 * Bonus singletons. The Play button raises the static OnPlayClicked. Awake caches the progress
 * object and the Animator, so the Update...Info calls depend on Awake having run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace QUAREDEX.GoldRush
{
    public class LevelBadgePresenter : AbstractPresenter
    {
        #region Events

        /// <summary>
        /// Has no default handler, so it is null-checked before it is raised.
        /// </summary>
        public static event Action OnPlayClicked;

        #endregion Events

        #region Private fields

        #region Inspector linked

        [SerializeField]
        private Text _currentLevelName;
        [SerializeField]
        private Text _previousLevelName;
        [SerializeField]
        private Text _previousMineGoldGained;
        [SerializeField]
        private Text _twoMinToStartLable;
        [SerializeField]
        private Text _playIn;

        #endregion Inspector linked

        private GameProgress _progress;
        private Animator _animator;

        #endregion Private fields

        #region Private methods

        protected override void Awake()
        {
            base.Awake();

            _progress = GameModel.Instance.Progress;
            _animator = GetComponent<Animator>();
        }

        private void OnEnable()
        {
        }
        
        private void OnDisable()
        {
        }

        /// <summary>
        /// Fires the Winter trigger only while layer 0 is in the LevelCurrent state; in any other
        /// state nothing is set.
        /// </summary>
        private void TryEnableWinter()
        {
            
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName("LevelCurrent"))
                _animator.SetTrigger("Winter");
        }

        /// <summary>
        /// Mirror of TryEnableWinter: returns to Current only from the LevelWinter state.
        /// </summary>
        private void TryDisableWinter()
        {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName("LevelWinter"))
            {
                _animator.SetTrigger("Current");
            }
        }

        #endregion Private methods

        public void UpdateLockedMineInfo()
        {
            _animator.SetTrigger("Locked");
        }

        /// <summary>
        /// Chooses the badge state. Winter on a normal level shows Winter. Winter during a bonus
        /// level drops the bonus by building a normal level. Otherwise the badge shows Bonus or
        /// Current.
        /// </summary>
        public void UpdateCurrentLevelInfo()
        {
            _currentLevelName.text = _progress.CurrentLevelName;
            if (Winter.Instance.IsWinterActive)
            {
                if (!_progress.IsActiveLevelBonus)
                    _animator.SetTrigger("Winter");
                else
                {
                    // The name is set again after BuildLevel, so the badge shows whatever level
                    // name progress holds after the rebuild.
                    GameModel.Instance.LevelsFactory.BuildLevel();
                    _currentLevelName.text = _progress.CurrentLevelName;
                    _animator.SetTrigger("Current");
                }
            }
            else if (_progress.IsActiveLevelBonus)
                _animator.SetTrigger("Bonus");
            else
                _animator.SetTrigger("Current");
        }

        public void UpdateWinterLevelInfo()
        {
            _animator.SetTrigger("Winter");
        }

        public void UpdatePreviousLevelInfo()
        {
            Debug.Log("Previous gold: " + _progress.PreviousMineGoldGained);
          
            _previousLevelName.text = _progress.PreviousLevelName;
            // For example, 42 becomes "42 oz".
            _previousMineGoldGained.text = _progress.PreviousMineGoldGained.ToString() + " oz";

            _animator.SetTrigger("Previous");
        }

        #region Monobehaviour

        private void Update()
        {
            if (Winter.Instance.IsWinterActive)
            {
                // Uses only the Minutes and Seconds components, so 75 seconds reads "01:15" and
                // whole hours are not shown.
                _playIn.text = 
                    string.Format("{0:D2}:{1:D2}", 
                        Winter.Instance.TimeUntilWinterEnd.Minutes, 
                        Winter.Instance.TimeUntilWinterEnd.Seconds);
            }

            if (_progress.IsActiveLevelBonus)
            {
                // While the bonus is valid, counts down to BonusValidUntil. Otherwise shows the
                // full BonusDuration, so 120 seconds reads "02:00".
                if (Bonus.Instance.IsBonusValid)
                {
                    TimeSpan _timeSpan = Bonus.Instance.BonusValidUntil - DateTime.Now;
                    _twoMinToStartLable.text = string.Format(
                        "{0:D2}:{1:D2} MINUTES TO GRAB THE GOLD", _timeSpan.Minutes, _timeSpan.Seconds);
                }
                else
                {
                    var remaning = TimeSpan.FromSeconds(Bonus.Instance.BonusDuration);
                    _twoMinToStartLable.text = string.Format(
                        "{0:D2}:{1:D2} MINUTES TO GRAB THE GOLD", remaning.Minutes, remaning.Seconds);
                }
            }
        }
        #endregion Monobehaviour

        #region Public methods

        /// <summary>
        /// Plays the button sound before raising the event.
        /// </summary>
        public void PlayButtonClicked()
        {
            SoundProvider.Instance.PlaySound(ClipType.ButtonPlay);
            if (OnPlayClicked != null)
                OnPlayClicked();
        }
        #endregion Public methods
    }
}
