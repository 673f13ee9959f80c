/*
 * Waits on the loot screen until LootPresenter reports dispatch done, then returns to searching;
 * Finish removes the handler so it cannot fire afterward.
 */
namespace QUAREDEX.GoldRush
{
    public class LootGameState : AbstractGameState
    {
        public override void Prepare()
        {
            LootPresenter.OnDispatchDoneEvent += SwitchStateToSearching;
        }

        public override void Execute()
        {
            
        }

        public override void Finish()
        {
            LootPresenter.OnDispatchDoneEvent -= SwitchStateToSearching;
        }
                        
        private void SwitchStateToSearching()
        {
            GameModel.Instance.SwitchState(new SearchingGameState());
        }
    }
}
