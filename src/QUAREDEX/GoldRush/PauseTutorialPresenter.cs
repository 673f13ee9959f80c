/*
 * Pause panel. OnEnable sets the static GameModel.IsPaused and OnDisable clears it, so the paused
 * flag follows the panel's active state. Awake shows the music and sound toggles from progress,
 * hides the return-to-camp button on tutorial levels and raises OnPauseBegin. Each toggle flips
 * the stored setting and relabels it. Close raises OnCloseClickedEvent for the owner, and the main
 * menu button switches the game state directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace QUAREDEX.GoldRush
{
    public class PauseTutorialPresenter: AbstractPresenter
    {
        #region Events

        /// <summary>
        /// All three events start with an empty handler and can be raised with no subscribers.
        /// </summary>
        public static event Action OnPauseBegin                 = () => { };
        public static event Action OnCloseClickedEvent          = () => { };
        public static event Action OnGoToMainMenuClickedEvent   = () => { };

        #endregion Events

        #region Private fields

        [SerializeField]
        private Text _musicToggleText;
        [SerializeField]
        private Text _soundsToggleText;
        [SerializeField]
        private Text _tooltipText;
        [SerializeField]
        private GameObject _returnToCampButton;

        private GameProgress _progress;

        #endregion Private fields

        #region Private methods

        protected override void Awake()
        {
            base.Awake();

            _progress = GameModel.Instance.Progress;

            _musicToggleText.text   = _progress.MusicState  ? "ON" : "OFF";
            _soundsToggleText.text  = _progress.SoundsState ? "ON" : "OFF";

            // Matches any level name containing "TUTORIAL". The null check lets the panel work
            // when the button is not assigned.
            if (_progress.CurrentLevelName.Contains("TUTORIAL")
                && _returnToCampButton != null)
            {
                _returnToCampButton.SetActive(false);
            }

            OnPauseBegin();
        }

        private void OnEnable()
        {
            GameModel.IsPaused = true;
        }

        private void OnDisable()
        {
            GameModel.IsPaused = false;
        }

        #endregion Private methods

        #region Public methods

        /// <summary>
        /// Raises the event before playing the closing sound.
        /// </summary>
        public void OnCloseClicked()
        {
            OnCloseClickedEvent();

            SoundProvider.Instance.PlaySound(ClipType.ButtonClosing);
        }

        public void OnMusicToggleClicked()
        {
            SoundProvider.Instance.PlaySound(ClipType.ButtonToogleSettings);

            _progress.MusicState = !_progress.MusicState;
            _musicToggleText.text = _progress.MusicState ? "ON" : "OFF";
        }

        public void OnSoundsToggleClicked()
        {
            _progress.SoundsState = !_progress.SoundsState;
            _soundsToggleText.text = _progress.SoundsState ? "ON" : "OFF";

            SoundProvider.Instance.PlaySound(ClipType.ButtonToogleSettings);
        }

        /// <summary>
        /// Plays the click and then replaces the current game state with a new MainMenuState.
        /// </summary>
        public void OnGoToMainMenuClicked()
        {
            SoundProvider.Instance.PlaySound(ClipType.ButtonClick);
            
            GameModel.Instance.SwitchState(new MainMenuState());
        }

        #endregion Public methods
    }
}
