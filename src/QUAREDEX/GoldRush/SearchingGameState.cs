/*
 * Search phase: mounds are spawned, finding one starts panning, and the pause menu can return to
 * the main menu. Each Execute checks whether bonus time ran out or winter arrived.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    public class SearchingGameState : AbstractGameState
    {
        private MoundsFactory _factory;
        private GameProgress _progress;

        private bool _isGamePaused = false;

        public override void Prepare()
        {
            // Returns winter to waiting unless winter is underway; once IsLevelActivated is set
            // below, Winter.Update starts the mining countdown.
            Winter.Instance.ResetState();
            GAv4Wrapper.Instance.SendGAScreen(EventScreen.Gameplay_Mounds);
            GameModel.Instance.LevelsFactory.SwitchToSearchingLocation();

            _progress = GameModel.Instance.Progress;
            _factory = GameModel.Instance.MoundFactory;

            // The shake handler stays off while searching and is switched back on in Finish for
            // the panning state.
            AR_CameraController.Instance.GetHandler<AR_GyroScopeShakeHandler>().SetActive(false);
            SearchingPresenter.OnMoundFoundEvent += SwitchStateToPanning;
            PausePresenter.OnGoToMainMenuClickedEvent += GoToMainMenu;

            _progress.IsLevelActivated = true;

            _factory.Spawn();
        }

        public override void Execute()
        {
            ProcessWinterCommingTime();
        }

        public override void Finish()
        {
            GameModel.Instance.LevelsFactory.HideAllLocations();
            AR_CameraController.Instance.GetHandler<AR_GyroScopeShakeHandler>().SetActive(true);
            SearchingPresenter.OnMoundFoundEvent -= SwitchStateToPanning;
            PausePresenter.OnGoToMainMenuClickedEvent -= GoToMainMenu;
        }

        /// <summary>
        /// Bonus levels ignore winter: an expired bonus builds the next level and shows the menu,
        /// while on normal levels an active winter opens the winter screen.
        /// </summary>
        private void ProcessWinterCommingTime()
        {
            if (_progress.IsActiveLevelBonus == true)
            {
                if (Bonus.Instance.IsBonusValid == false)
                {
                    GameModel.Instance.LevelsFactory.BuildLevel();
                    GameModel.Instance.SwitchState(new MainMenuState());
                }
            }
			else
            {  
				if (Winter.Instance.IsWinterActive == true) 
				{
					GameModel.Instance.SwitchState (new WinterHereGameState ());
				}	
            }
        }

        private void SwitchStateToPanning()
        {
            GameModel.Instance.SwitchState(new PanningGameState());
        }

        void GoToMainMenu()
        {
            GameModel.Instance.SwitchState(new MainMenuState());
        }
    }
}
