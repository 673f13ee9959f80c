/*
 * Pause menu that shows and flips the music and sound settings and reports the pause to analytics
 * and listeners. GameModel.IsPaused follows whether this panel is enabled, so destroying it also
 * clears the flag through OnDisable. The close button only raises OnCloseClickedEvent, and owners
 * such as GameplayPresenter and PanningPresenter do the actual removal.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace QUAREDEX.GoldRush
{
public class PausePresenter : AbstractPresenter
{
    public static event Action OnPauseBegin  = () => { };
    /// <summary>
    /// Empty default handlers let these events be raised without null checks.
    /// </summary>
    public static event Action OnCloseClickedEvent = () => { };
    public static event Action OnGoToMainMenuClickedEvent = () => { };

    [SerializeField] private Text _musicToggleText = null;
    [SerializeField] private Text _soundsToggleText = null;
    [SerializeField] private Text _tooltipText = null;

    [SerializeField] private GameObject _returnToCampButton = null;

    private GameProgress _progress;

    protected override void Awake()
    {
        base.Awake();

        SingletonMonoBehaviour<GAv4Wrapper>.Instance.SendGAEvent(GABaseEvent.EventType.Pause, 0L, string.Empty);
        _progress = SingletonMonoBehaviour<GameModel>.Instance.Progress;

        _musicToggleText.text = _progress.MusicState ? "ON" : "OFF";
        _soundsToggleText.text = _progress.SoundsState ? "ON" : "OFF";
        // Same TUTORIAL name test that GameplayPresenter uses to pick PauseTutorialPresenter.
        if(_progress.CurrentLevelName.Contains("TUTORIAL"))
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

    public void OnCloseClicked()
    {
        OnCloseClickedEvent();
        SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonClosing);
    }

    public void OnMusicToggleClicked()
    {
        SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonToogleSettings);
        // Only the stored setting flips here; the label is then refreshed from the new value.
        _progress.MusicState = !_progress.MusicState;
        _musicToggleText.text = _progress.MusicState ? "ON" : "OFF";
    }

    public void OnSoundsToggleClicked()
    {
        _progress.SoundsState = !_progress.SoundsState;
        _soundsToggleText.text = _progress.SoundsState ? "ON" : "OFF";
        SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonToogleSettings);
    }

    public void OnGoToMainMenuClicked()
    {
        SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonClick);
        // Switches the whole game to the main menu state without closing this panel first.
        SingletonMonoBehaviour<GameModel>.Instance.SwitchState(new MainMenuState());
    }

}
}
