/*
 * Winter screen that offers to pay gold to skip the winter or to return to the main menu. Start
 * sets the price to the player rank's PriceToSkipWinter once the winter tutorial has passed,
 * otherwise to 0. It disables buying when gold is below the price. Paying subtracts the price,
 * builds a level and switches to searching.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QUAREDEX.GoldRush
{
    public class WinterIsHerePresenter : AbstractPresenter {

        #region Private fields

        [SerializeField]
        private Text _stats;
        [SerializeField]
        private Text _price;
        [SerializeField]
        private Button _buyButton;

        private GameProgress _progress;
        private float _priceToSkip = 0;

        #endregion Private fields

        #region Monobehaviour callbacks

        void Start()
        {
           if (Tutorial.WinterPassed)
            {
                _priceToSkip = GameModel.Instance.PlayerRank.PriceToSkipWinter;
                GAv4Wrapper.Instance.SendGAScreen(EventScreen.Gameplay_Winter);
            }
            else _priceToSkip = 0;

            _progress = GameModel.Instance.Progress;

            _stats.text = "Current Gold Total : " + _progress.Gold + " oz";
            // Shown and charged as an int, so a price of 12.7 displays as 12 and costs 12.
            _price.text = ((int)_priceToSkip).ToString();

            // For example, 10 oz against a price of 12 disables buying; an equal amount does not
            // disable it.
            if (_progress.Gold < _priceToSkip)
                _buyButton.interactable = false;

            SoundProvider.Instance.PlaySound(ClipType.WinterSound);
        }

        #endregion Monobehaviour callbacks

        #region Public methods

        public void OnRestartGameForMoney()
        {
            GAv4Wrapper.Instance.SendGAEvent(GABaseEvent.EventType.WinterMove, 0L, string.Empty);

            _progress.Gold -= (int)_priceToSkip;
            GameModel.Instance.LevelsFactory.BuildLevel();
            GameModel.Instance.SwitchState(new SearchingGameState());
        }

        public void OnWaitForWinterEnd()
        {
            GAv4Wrapper.Instance.SendGAEvent(GABaseEvent.EventType.WinterReturn, 0L, string.Empty);
            GameModel.Instance.SwitchState(new MainMenuState());
        }
        #endregion Public methods
    }
}
