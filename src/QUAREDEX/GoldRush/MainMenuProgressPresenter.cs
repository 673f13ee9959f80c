/*
 * Fills a progress panel once, in Awake: rank icon and title, experience counter and bar, and gold
 * and gold bar counters. The text comes from the Inspector-editable format strings in
 * IndicatorFormats. The icon is looked up by rank name in the serialized RankSpriteData list. The
 * bonus-level button only raises the static OnUnlockBonusLevelClickedEvent, and values are not
 * refreshed after Awake.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;

namespace QUAREDEX.GoldRush
{
    public class MainMenuProgressPresenter : AbstractPresenter
    {
        #region Events

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public static event Action OnUnlockBonusLevelClickedEvent = () => { };

        #endregion Events

        #region Private fields

        #region Inspector linked

        [SerializeField]
        private RankSpriteData[] _associatedRankSprites;

        [SerializeField]
        private Image _rankIcon;
        [SerializeField]
        private Text _rankTitle;
        [SerializeField]
        private Text _expCounter;
        [SerializeField]
        private Image _expProgress;
        [SerializeField]
        private Text _goldCounter;
        [SerializeField]
        private Text _goldBarsCounter;

        [SerializeField]
        private IndicatorFormats _indicatorFormats;

        #endregion Inspector linked

        #endregion Private fields

        #region CalculateLevel

        /// <summary>
        /// Inspector pairing of a rank asset with the sprite shown for it; GetSpriteByRank matches
        /// on the rank's Name.
        /// </summary>
        [System.Serializable]
        private class RankSpriteData
        {
            #region Inspector linked

            [SerializeField]
            private RankData _rank;
            [SerializeField]
            private Sprite _associatedSprite;

            #endregion Inspector linked

            public RankData RankData
            {
                get
                {
                    return _rank;
                }
            }

            public Sprite AssociatedSprite
            {
                get
                {
                    return _associatedSprite;
                }
            }
        }

        /// <summary>
        /// string.Format templates with defaults that can be changed in the Inspector. For example,
        /// the experience template with 120 and 300 gives "120/300 XP", and the gold template with
        /// 42 gives "42 oz".
        /// </summary>
        [System.Serializable]
        private class IndicatorFormats
        {
            #region Inspector linked

            [SerializeField]
            private string _expCounterFormat = "{0}/{1} XP";
            [SerializeField]
            private string _goldCounterFormat = "{0} oz";
            [SerializeField]
            private string _goldBarsCounterFormat = "{0}";

            #endregion Inspector linked

            public string ExpCounterFormat
            {
                get
                {
                    return _expCounterFormat;
                }
            }

            public string GoldCounterFormat
            {
                get
                {
                    return _goldCounterFormat;
                }
            }

            public string GoldBarsCounterFormat
            {
                get
                {
                    return _goldBarsCounterFormat;
                }
            }
        }

        #endregion CalculateLevel

        #region Monobehaviour

        protected override void Awake()
        {
            base.Awake();

            ConfigureIndicators();
        }

        private void OnDestroy()
        {
        }

        #endregion Monobehaviour

        #region Public methods

        private void ConfigureIndicators()
        {
            GameProgress progress = GameModel.Instance.Progress;
            GameBalanceData balance = GameModel.Instance.Balance;

            _rankIcon.sprite = GetSpriteByRank(progress.Rank);
            _rankTitle.text = progress.Rank;

            int levelUpExp = progress.MaxXPForRank;

            // Experience is truncated to int for the text only; the bar below uses the value as
            // stored.
            _expCounter.text = string.Format(_indicatorFormats.ExpCounterFormat,
                                    (int)(progress.Experience), levelUpExp);
            _expProgress.fillAmount = (progress.Experience / levelUpExp);

            _goldCounter.text = string.Format(_indicatorFormats.GoldCounterFormat,
                                    progress.Gold);
            _goldBarsCounter.text = string.Format(_indicatorFormats.GoldBarsCounterFormat,
                                    progress.GoldBars);
        }

        public void OnUnlockBonusLevelClicked()
        {
            OnUnlockBonusLevelClickedEvent();
        }

        #endregion Public methods

        #region Tools

        /// <summary>
        /// Returns the sprite of the last entry whose rank name matches. Returns null when none
        /// matches, which leaves the icon without a sprite.
        /// </summary>
        private Sprite GetSpriteByRank(string rankName)
        {
            var rank = Array.FindLast(_associatedRankSprites,
                (ar) => { return ar.RankData.Name == rankName; });

            if (rank != null)
            {
                return rank.AssociatedSprite;
            }

            return null;
        }
        #endregion Tools
    }
}
