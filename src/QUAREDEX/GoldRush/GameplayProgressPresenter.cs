/*
 * Heads-up display for a level: level name, mound-dig progress, time until winter and gold. Awake
 * caches the GameModel progress and the active level. Update redraws the three readouts every
 * frame by polling, and the mounds-dug subscription only adds an extra redraw when the count
 * changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace QUAREDEX.GoldRush
{
[RequireComponent(typeof(UICoroutineAnimator))]
public class GameplayProgressPresenter : AbstractPresenter
{
    [SerializeField] private Text _textLevelName = null;

    [SerializeField] private Image _imageProgressMoundsDug = null;
    [SerializeField] private Text _textProgressMoundsDug = null;

    [SerializeField] private Image _imageProgressWinterIsComing = null;
    [SerializeField] private Text _textProgressWinterIsComing = null;

    [SerializeField] private Text _textGoldCount = null;

    private GameProgress _progress;
    private LevelData _level;
    private UICoroutineAnimator _animator;

    /// <summary>
    /// Starts with an empty handler so OnMenuClicked can raise it without a null check even when
    /// nobody subscribed.
    /// </summary>
    public static event Action OnPauseClickedEvent = () => { };

    protected override void Awake()
    {
        base.Awake();

        _animator = GetComponent<UICoroutineAnimator>();

        _progress = SingletonMonoBehaviour<GameModel>.Instance.Progress;
        _level = SingletonMonoBehaviour<GameModel>.Instance.LevelsFactory.ActiveLevel;

        // Set once in Awake; a later change of level name is not shown.
        _textLevelName.text = _progress.CurrentLevelName;
    }
 
    private void OnEnable()
    {
        _progress.OnMoundsDugChangedEvent += UpdateDugCounter;
    }

    private void OnDisable()
    {
        _progress.OnMoundsDugChangedEvent -= UpdateDugCounter;
    }

    private void Update()
    {
        UpdateDugCounter();
        UpdateWinterProgress();
        UpdateGoldCounter();
    }

    private void UpdateActiveLevelReference()
    {
        _level = SingletonMonoBehaviour<GameModel>.Instance.LevelsFactory.ActiveLevel;
    }

    public void OnMenuClicked()
    {
        OnPauseClickedEvent();
    }

    void UpdateWinterProgress()
    {
        TimeSpan time;
        if (_progress.IsActiveLevelBonus)
        {
            time = SingletonMonoBehaviour<Bonus>.Instance.BonusValidUntil - System.DateTime.Now;
            // Bonus levels measure against the wall clock: with BonusDuration 600 and 150 seconds
            // left, fill is 1 - 150/600 = 0.75.
            _imageProgressWinterIsComing.fillAmount = 1f - (float)time.TotalSeconds / SingletonMonoBehaviour<Bonus>.Instance.BonusDuration;
        }
        else 
        {
            time = TimeSpan.FromSeconds(SingletonMonoBehaviour<Winter>.Instance.MiningTimeLeft);
            _imageProgressWinterIsComing.fillAmount = 1f - SingletonMonoBehaviour<Winter>.Instance.MiningTimeLeft / SingletonMonoBehaviour<Winter>.Instance.MiningDuration;
        }
        
        // Minutes and Seconds are components of the span, so hours are dropped: 1 h 5 min 3 s
        // shows 05:03.
        _textProgressWinterIsComing.text = string.Format("{0:D2}:{1:D2}m until Winter", time.Minutes, time.Seconds);
    }

    void UpdateDugCounter()
    {
        // Ratio of dug to maximum, e.g. 3 of 12 gives fill 0.25 and "3/12 Mounds Dug"; with float
        // division, a MoundsDugMax of 0 yields a non-finite fill rather than an exception.
        _imageProgressMoundsDug.fillAmount = (float)_progress.MoundsDug / (float)_progress.MoundsDugMax;
        _textProgressMoundsDug.text = string.Format("{0}/{1} Mounds Dug", _progress.MoundsDug, _progress.MoundsDugMax);
    }

    void UpdateGoldCounter()
    {
        _textGoldCount.text = string.Format("{0} oz", _progress.Gold);
    }

}
}
