/*
 * Main menu state: entering it clears the loot collected from the last mound and plays the menu
 * theme, and pressing Play starts the level.
 */
namespace QUAREDEX.GoldRush
{
    public class MainMenuState : AbstractGameState
    {
        public override void Prepare()
        {
            LevelBadgePresenter.OnPlayClicked += SwitchStateToGame;

            GameModel.Instance.Progress.MoundCollectedLoot = null;

            SoundProvider.Instance.PlayMainMenuTheme();
        }

        public override void Execute()
        {
        }

        public override void Finish()
        {
            LevelBadgePresenter.OnPlayClicked -= SwitchStateToGame;
        }

        /// <summary>
        /// Bonus levels start their bonus counter instead of the winter timer, while normal levels
        /// reset the winter timer, which stays untouched if winter is already running.
        /// </summary>
        private void SwitchStateToGame()
        {
            GAv4Wrapper.Instance.SendGAEvent(GABaseEvent.EventType.Play, 0, string.Empty);

            if (GameModel.Instance.Progress.IsActiveLevelBonus == true)
            {
                Bonus.Instance.StartBonusCounter();
            }
            else
            {                
                Winter.Instance.ResetState();
            }

            GameModel.Instance.SwitchState(new SearchingGameState());
        }
    }
}
