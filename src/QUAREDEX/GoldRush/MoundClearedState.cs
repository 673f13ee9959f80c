/*
 * Plays the mound cleared sound and resumes the looping theme on exit; when the screen hides, it
 * moves on to the mine cleared screen or back to searching.
 */
namespace QUAREDEX.GoldRush
{
    public class MoundClearedState : AbstractGameState
    {
        public override void Prepare()
        {
            MoundClearedPresenter.OnHide += GoToNextState;
            SoundProvider.Instance.PlaySound(ClipType.MoundCleared);
        }

        public override void Execute()
        {            
        }

        public override void Finish()
        {
            MoundClearedPresenter.OnHide -= GoToNextState;
            SoundProvider.Instance.ContinueLoopTheme();
        }

        private void GoToNextState()
        {
            // Among the states shown, this is the only place that creates a MineClearedState.
            if (GameModel.Instance.Progress.IsMineComplete == true)
            {
                GameModel.Instance.SwitchState(new MineClearedState());
            }
            else
            {
                GameModel.Instance.SwitchState(new SearchingGameState());
            }
        }
    }
}
