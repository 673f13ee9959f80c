/*
 * Winter screen state: bonus levels skip it by building the next level and returning to the menu.
 * Otherwise, once winter ends, it sends a Play event, rearms winter and resumes searching.
 */
namespace QUAREDEX.GoldRush
{
    public class WinterHereGameState : AbstractGameState
    {        
        public override void Prepare()
        {
			if (GameModel.Instance.Progress.IsActiveLevelBonus == true)
			{
				GameModel.Instance.LevelsFactory.BuildLevel();
				GameModel.Instance.SwitchState(new MainMenuState());
			}
        }
		public override void Execute ()
		{
			if (Winter.Instance.IsWinterActive == false) 
			{
				GAv4Wrapper.Instance.SendGAEvent (GABaseEvent.EventType.Play, 0, string.Empty);

				Winter.Instance.ResetState ();
				GameModel.Instance.SwitchState (new SearchingGameState ());
			}
        }

        public override void Finish()
        {
        }                
    }
}
