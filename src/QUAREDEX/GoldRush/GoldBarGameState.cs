/*
 * Shows the gold bar found screen and leaves it once the player either submits the form or closes
 * it.
 */
namespace QUAREDEX.GoldRush
{
    public class GoldBarGameState : AbstractGameState
    {
        public override void Prepare()
        {
            GoldBarFoundPresenter.OnFormSubmit += SendGoldBarData;
            GoldBarFoundPresenter.OnClose += ChooseNextState;
        }
        public override void Execute()
        {

        }
        public override void Finish()
        {
            GoldBarFoundPresenter.OnFormSubmit -= SendGoldBarData;
            GoldBarFoundPresenter.OnClose -= ChooseNextState;
        }

        void SendGoldBarData(string fullName, string contactNumber, string email)
        {
            ChooseNextState();
        }

        /// <summary>
        /// Both the submit path and the close path end here: a fully dug mound goes to the mound
        /// cleared screen, and otherwise the player returns to searching.
        /// </summary>
        void ChooseNextState()
        {
            if (GameModel.Instance.Progress.SelectedMound.IsDugComplete == true)
            {
                GameModel.Instance.SwitchState(new MoundClearedState());
            }
            else
            {
                GameModel.Instance.SwitchState(new SearchingGameState());
            }
        }
    }
}
