/*
 * Main menu screen. Awake reports the screen to analytics, recalculates the rank, fills the rank,
 * gold and XP labels, and builds three level badges (previous, current, locked) under fixed
 * positions. ShowPresenter creates child panels such as settings, quit, rank-up and bonus entry
 * under _childPanelsRoot and tracks them in _activePresenters. ClosePresenter removes them when
 * their static close events fire. Winter and bonus events rebuild the level when needed and
 * refresh the badges. Static event handlers are attached in OnEnable and detached in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Runtime;
using System.Collections.Generic;

namespace QUAREDEX.GoldRush
{
    public sealed class MainMenuPresenter : AbstractPresenter
    {
        #region Events

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised with no subscribers.
        /// </summary>
        public static event Action OnPlayClickedEvent           = () => { };
        public static event Action OnSettingsClickedEvent       = () => { };
        public static event Action OnPrevLevelClickedEvent      = () => { };
        public static event Action OnNextLevelClickedEvent      = () => { };

        #endregion Events

        #region Private fields

        #region Inspector linked

        #region Progress Labels

        [Header("Progress Labels")]
        [SerializeField]
        private GameObject _ranksContainer;
        [SerializeField]
        private Text _rankName;
        [SerializeField]
        private Text _goldAmount;
        [SerializeField]
        private Text _goldbarAmount;

        [SerializeField]
        private Image _xpProgressBar;
        [SerializeField]
        private Text _xpLable;

        [SerializeField]
        private Button _bonusButton;

        [Header("")]
        [SerializeField]
        private GameObject _levelBadge;
        [Header("Positions")]
        [SerializeField]
        private Transform _pos0;
        [SerializeField]
        private Transform _pos1;
        [SerializeField]
        private Transform _pos2;

        [SerializeField]
        private Transform _childPanelsRoot;

        private GameProgress _progress;
        /// <summary>
        /// Holds panels opened through ShowPresenter, in opening order. Lookups search from the
        /// end, so the newest panel of a given type is found first.
        /// </summary>
        private List<AbstractPresenter> _activePresenters = new List<AbstractPresenter>();

        #endregion Progress Labels

        #endregion Inspector linked

        #endregion Private fields

        #region Private methods

        #region Monobehaviour

        protected override void Awake()
        {
            base.Awake();
            if (Winter.Instance.IsWinterActive)
                GAv4Wrapper.Instance.SendGAScreen(EventScreen.Main_Menu_Winter);
            else
                GAv4Wrapper.Instance.SendGAScreen(EventScreen.Main_Menu);

            _progress = GameModel.Instance.Progress;
            // Covers a finished clear-mine tutorial whose progress tutorial has not yet passed.
            // The rank-up panel opens first, and DestroyRankUpPanel then opens the progress
            // tutorial.
            bool tutorPassedWithoutRankUp = 
                Tutorial.ClearMinePassed && !Tutorial.ProgressPassed;
            // Evaluated before the condition below, so the rank recalculation runs on every Awake
            // even when the tutorial case alone would open the panel.
            bool rankUpHappens = _progress.CalculateRankByExperience();

            if (tutorPassedWithoutRankUp || rankUpHappens)
                ShowPresenter<RankUpPresenter>();

            FillProgressData();
            // Must run before any UpdateLevelBages call, because that method reads child 0 of each
            // position.
            ShowLevelBadges();

            _bonusButton.interactable = !_progress.IsActiveLevelBonus;
        }

        /// <summary>
        /// Handlers are added on every enable and removed on every disable.
        /// </summary>
        private void OnEnable()
        {
            SettingsPresenter.OnCloseClickedEvent += DestroySettingsPanel;
            QuitPresenter.OnCancelClickedEvent += DestroyQuitPanel;
            RankUpPresenter.OnClose += DestroyRankUpPanel;
            BonusEntryPresenter.OnClose += DestroyBonusEntry;
            Winter.OnWinterStart += TryCloseBonusLevel;
            Winter.OnWinterEnd += RemoveWinterAffects;
            Bonus.OnBonusEnds += RemoveBonusAffects;
        }

        private void OnDisable()
        {
            SettingsPresenter.OnCloseClickedEvent -= DestroySettingsPanel;
            QuitPresenter.OnCancelClickedEvent -= DestroyQuitPanel;
            RankUpPresenter.OnClose -= DestroyRankUpPanel;
            BonusEntryPresenter.OnClose -= DestroyBonusEntry;
            Winter.OnWinterStart -= TryCloseBonusLevel;
            Winter.OnWinterEnd -= RemoveWinterAffects;
            Bonus.OnBonusEnds -= RemoveBonusAffects;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Opens a quit panel only when the lookup finds no QuitPresenter, so pressing
                // Escape while one is open does not add another.
                if (_activePresenters.FindLast((p) => { return p is QuitPresenter; }) == null)
                {
                    SoundProvider.Instance.PlaySound(ClipType.ButtonClick);

                    ShowPresenter<QuitPresenter>();
                }
            }

            // Refreshed every frame, so the button follows bonus start and end without waiting for
            // an event. Its color and label switch between the active text and the unlock text.
            if (_progress.IsActiveLevelBonus)
            {
                _bonusButton.GetComponentInChildren<Text>().color = 
                    new Color(0.92f, 0.694f, 0.24f);
                _bonusButton.GetComponentInChildren<Text>().text = 
                    "BONUS STAGE IS ACTIVE";
                _bonusButton.interactable = !_progress.IsActiveLevelBonus;
            }
            else
            {
                _bonusButton.GetComponentInChildren<Text>().color = 
                    Color.white;
                _bonusButton.GetComponentInChildren<Text>().text = 
                    "TAP TO UNLOCK A BONUS LEVEL";
                _bonusButton.interactable = !_progress.IsActiveLevelBonus;
            }
        }

        #endregion Monobehaviour

        #region UI event handlers

        public void OnPlayClicked()
        {
            SoundProvider.Instance.PlaySound(ClipType.ButtonPlay);

            OnPlayClickedEvent();
        }

        public void OnSettingsClicked()
        {
            SoundProvider.Instance.PlaySound(ClipType.ButtonClick);

            // The settings panel is created before the event is raised.
            ShowPresenter<SettingsPresenter>();
            OnSettingsClickedEvent();
        }

        public void OnBonusEntryClicked()
        {
            SoundProvider.Instance.PlaySound(ClipType.ButtonClick);

            ShowPresenter<BonusEntryPresenter>();
        }

        #endregion UI event handlers

        private void DestroySettingsPanel()
        {
            ClosePresenter<SettingsPresenter>();
        }

        private void DestroyQuitPanel()
        {
            ClosePresenter<QuitPresenter>();
        }

        /// <summary>
        /// The bonus entry may have just activated a bonus level, so the button state and badges
        /// are refreshed after the panel closes.
        /// </summary>
        private void DestroyBonusEntry()
        {
            _bonusButton.interactable = !_progress.IsActiveLevelBonus;
            ClosePresenter<BonusEntryPresenter>();
            UpdateLevelBages();
        }

        /// <summary>
        /// Winter replaces an active bonus level with a normal one; the badges are refreshed in
        /// either case.
        /// </summary>
        private void TryCloseBonusLevel()
        {
            if (_progress.IsActiveLevelBonus)
            {
                GameModel.Instance.LevelsFactory.BuildLevel();
            }
            UpdateLevelBages();
        }

        /// <summary>
        /// An ended bonus always rebuilds a normal level and re-enables the bonus button.
        /// </summary>
        private void RemoveBonusAffects()
        {
            _bonusButton.interactable = true;
            GameModel.Instance.LevelsFactory.BuildLevel();
            UpdateLevelBages();
        }

        private void RemoveWinterAffects()
        {
            _bonusButton.interactable = !_progress.IsActiveLevelBonus;
            UpdateLevelBages();
        }

        public void ShowProgressTutorial()
        {
            ShowPresenter<ProgressTutorialPresenter>();
        }

        private void DestroyRankUpPanel()
        {
            ClosePresenter<RankUpPresenter>();

            // Same condition as in Awake: after the rank-up panel closes, the progress tutorial
            // follows if it is still pending.
            if (Tutorial.ClearMinePassed && !Tutorial.ProgressPassed)
            {
                ShowPresenter<ProgressTutorialPresenter>();
            }
        }

        public void OnPrevLevelClicked()
        {
            OnPrevLevelClickedEvent();
        }

        public void OnNextLevelClicked()
        {
            OnNextLevelClickedEvent();
        }

        public void ResetSettings()
        {
            GameModel.Instance.ClearSettings();
        }

        private void FillProgressData()
        {
            Debug.Log("Current rank name: " + _progress.Rank);
            _rankName.text = _progress.Rank;
            // Activates only the first child whose name equals the rank; other children keep their
            // current active state.
            foreach (Transform child in _ranksContainer.transform)
            {
                if (child.name == _progress.Rank)
                {
                    child.gameObject.SetActive(true);
                    break;
                }
            }
            // Gold gets an " oz" suffix. The XP bar fill is current over maximum XP for the rank,
            // and both numbers print with no decimals, e.g. "150/300 XP".
            _goldAmount.text = _progress.Gold.ToString() + " oz";
            _goldbarAmount.text = _progress.GoldBars.ToString();

            var xpCurr = _progress.CurrentXPForRank;
            var xpTotal = _progress.MaxXPForRank;
            _xpProgressBar.fillAmount = xpCurr / xpTotal;
            _xpLable.text = string.Format("{0}/{1} XP", 
                xpCurr.ToString("0"), xpTotal.ToString("0"));
        }

        /// <summary>
        /// Instantiates the badge prefab three times. Each copy is parented at local origin through
        /// SetParent(..., false) and given the previous, current and locked state, in that order.
        /// </summary>
        public void ShowLevelBadges()
        {
            GameObject badge = null;

            badge = Instantiate(_levelBadge, Vector3.zero, Quaternion.identity);
            badge.transform.SetParent(_pos0, false);
            badge.GetComponent<LevelBadgePresenter>().UpdatePreviousLevelInfo();

            badge = Instantiate(_levelBadge, Vector3.zero, Quaternion.identity);
            badge.transform.SetParent(_pos1, false);
            badge.GetComponent<LevelBadgePresenter>().UpdateCurrentLevelInfo();

            badge = Instantiate(_levelBadge, Vector3.zero, Quaternion.identity);
            badge.transform.SetParent(_pos2, false);
            badge.GetComponent<LevelBadgePresenter>().UpdateLockedMineInfo();
        }

        /// <summary>
        /// Expects each position to hold its badge as child 0, as ShowLevelBadges leaves it.
        /// </summary>
        public void UpdateLevelBages()
        {
            _pos0.GetChild(0).GetComponent<LevelBadgePresenter>().UpdatePreviousLevelInfo();
            _pos1.GetChild(0).GetComponent<LevelBadgePresenter>().UpdateCurrentLevelInfo();
            _pos2.GetChild(0).GetComponent<LevelBadgePresenter>().UpdateLockedMineInfo();
        }

        private void ClearPosHolder(Transform pos)
        {
            while (pos.childCount > 0)
            {
                Destroy(pos.GetChild(0));
            }
        }

        #region CRUD operations

        /// <summary>
        /// CreatePresenter is inherited. The new panel is activated and added to the tracking list.
        /// </summary>
        public override void ShowPresenter<T>()
        {
            GameObject go = CreatePresenter<T>(_childPanelsRoot, Vector3.zero);
            go.SetActive(true);
            _activePresenters.Add(go.GetComponent<AbstractPresenter>());
        }

        public override void ClosePresenter<T>(AbstractPresenter presenter = null)
        {
            // Picks the newest tracked panel of type T and destroys its GameObject. If none is
            // tracked, nothing happens.
            AbstractPresenter toRemove = _activePresenters.FindLast((p) => { return p is T; });

            if (toRemove != null)
                GameObject.Destroy(toRemove.gameObject);
        }

        #endregion CRUD operations

        #endregion Private methods
    }
}
