/*
 * Plays the mine cleared sound and stops the looping theme; when the screen hides, the next level
 * is built and the game returns to the main menu.
 */
namespace QUAREDEX.GoldRush
{
    public class MineClearedState : AbstractGameState
    {
        public override void Prepare()
        {
            MineClearedPresenter.OnHide += GoToNextState;

            SoundProvider.Instance.PlaySound(ClipType.MineCleared);
            SoundProvider.Instance.StopLoopTheme();
        }

        public override void Execute()
        {
        }

        public override void Finish()
        {
            MineClearedPresenter.OnHide -= GoToNextState;
        }

        void GoToNextState()
        {
            GameModel.Instance.LevelsFactory.BuildLevel();
            GameModel.Instance.SwitchState(new MainMenuState());
        }
    }
}
