/*
 * Checks a bonus code typed by the player against the balance list and against the codes already
 * used. It then shows one of two error labels, or activates the bonus level and raises OnClose so
 * the owning menu removes the panel. Awake hides both labels, and every attempt hides them again,
 * so only the latest outcome is visible.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace QUAREDEX.GoldRush
{
    public class BonusEntryPresenter : AbstractPresenter
    {
        #region Events

        /// <summary>
        /// Starts with an empty handler, so OnClose can be raised without a null check even when
        /// nobody has subscribed.
        /// </summary>
        public static event Action OnClose = () =>
        {

        };

        #endregion Events

        #region Private fields

        [SerializeField]
        private Text _bonusCodeField;
        [SerializeField]
        private GameObject _wrongCodeField;
        [SerializeField]
        private GameObject _codeWasEnteredField;

        #endregion Private fields

        #region Private methods

        protected override void Awake()
        {
            base.Awake();

            _wrongCodeField.SetActive(false);
            _codeWasEnteredField.SetActive(false);
        }

        #endregion Private methods

        #region Public methods

        public void ActivateBonusClicked()
        {
            _wrongCodeField.SetActive(false);
            _codeWasEnteredField.SetActive(false);
            // The code is trimmed and upper-cased before lookup, so " abc " and "ABC" match the
            // same entry. The used-codes list stores this normalized form.
            string code = _bonusCodeField.text.Trim().ToUpper();

            if (Array.IndexOf(GameModel.Instance.Balance.BonusCodes, code) < 0)
            {
                _wrongCodeField.SetActive(true);
            }
            else
            {
                Debug.Log(GameModel.Instance.Progress.UsedBonusCodes);

                if (GameModel.Instance.Progress.UsedBonusCodes.IndexOf(code) >= 0)
                {
                    _codeWasEnteredField.SetActive(true);
                }
                else
                {
                    //Activate bonus
                    GAv4Wrapper.Instance.SendGAEvent(GABaseEvent.EventType.BonusLevel, 0L, code);
                    // The code is recorded before the level is built, so entering the same code
                    // again goes to the "already entered" branch.
                    GameModel.Instance.Progress.UsedBonusCodes.Add(code);
                    GameModel.Instance.LevelsFactory.BuildBonusLevel();
                    OnClose();
                }
            }

        }

        public void CloseButtonClicked()
        {
            OnClose();
        }

        #endregion Public methods
    }
}
