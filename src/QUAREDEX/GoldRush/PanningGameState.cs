/*
 * Runs panning for the selected mound: gyroscope shake events reduce the mound's pan count and
 * shake the pan mass, but only while the device is in the ready pose, panning is unfinished and
 * the pause screen is closed. When the mound reports panning done, the state only records it. The
 * transition waits until the device leaves the ready pose; then the collected loot moves to the
 * level and the next screen is chosen. Prepare and Finish pair every subscription, so handlers
 * from an earlier panning session cannot fire later.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    public class PanningGameState : AbstractGameState
    {
        private AR_GyroScopeShakeHandler _gyroHandler;
        private PanningFactory _panningFactory;
        private GameProgress _progress;

        /// <summary>
        /// These are three separate gates that ReducePanCount reads, and each new state instance
        /// starts with all of them false.
        /// </summary>
        private bool _isReadyForShake = false;
        private bool _panningComplete = false;
        private bool _isPanningPaused = false;

        public override void Prepare()
        {
            GAv4Wrapper.Instance.SendGAScreen(EventScreen.Gameplay_Panning);

            GameModel.Instance.LevelsFactory.SwitchToPanningLocation();

            _gyroHandler = AR_CameraController.Instance.GetHandler<AR_GyroScopeShakeHandler>();
            _panningFactory = GameModel.Instance.PanningFactory;
            _progress = GameModel.Instance.Progress;

            _gyroHandler.OnDeviceShakeEvent += ReducePanCount;
            _gyroHandler.OnDeviceReadyForShake += ActivatePanning;
            _gyroHandler.OnDeviceNotReadyForShake += DeactivatePanning;

            PausePresenter.OnPauseBegin += GamePauseOn;
            PausePresenter.OnCloseClickedEvent += GamePauseOff;

            // These are reset before the readiness check below, so calling DeactivatePanning there
            // can never switch state.
            _panningComplete = false;
            _isPanningPaused = false;

            // Applies the device's current pose now instead of waiting for the first ready or
            // not-ready event.
            if (_gyroHandler.IsReadyForShake() == true)
            {
                ActivatePanning();
            }
            else
            {
                DeactivatePanning();
            }

            Mound.OnPanCompleteEvent += SwitchStateToLoot;
            _panningFactory.AssignMound(_progress.SelectedMound);
        }

        public override void Execute()
        {

        }

        public override void Finish()
        {
            Debug.Log("Finish");
            GameModel.Instance.LevelsFactory.HideAllLocations();
            _panningFactory.UnassignMound();
            _gyroHandler.OnDeviceShakeEvent -= ReducePanCount;
            _gyroHandler.OnDeviceReadyForShake -= ActivatePanning;
            _gyroHandler.OnDeviceNotReadyForShake -= DeactivatePanning;

            PausePresenter.OnPauseBegin -= GamePauseOn;
            PausePresenter.OnCloseClickedEvent -= GamePauseOff;

            Mound.OnPanCompleteEvent -= SwitchStateToLoot;
        }

        private void GamePauseOn()
        {
            _isPanningPaused = true;
        }

        private void GamePauseOff()
        {
            _isPanningPaused = false;
        }

        private void ActivatePanning()
        {
            _isReadyForShake = true;
            GameModel.Instance.LevelsFactory.SwitchToPanningLocation();
        }

        private void DeactivatePanning()
        {
            _isReadyForShake = false;

            // SwitchStateToLoot already marked panning done, and lowering the device completes it.
            // Loot moves first; then a found gold bar takes priority over a cleared mound, which
            // takes priority over plain searching.
            if (_panningComplete == true)
            {
                _progress.MoveMoundLootToLevelLoot();
                if (GameModel.Instance.IsGoldBarFound == true)
                {
                    GameModel.Instance.SwitchState(new GoldBarGameState());
                }
                else if (_progress.SelectedMound.IsDugComplete == true)
                {
                    GameModel.Instance.SwitchState(new MoundClearedState());
                }
                else
                {
                    GameModel.Instance.SwitchState(new SearchingGameState());
                }
            }
        }

        private void ReducePanCount()
        {
            if (_isReadyForShake == true && _panningComplete == false && _isPanningPaused == false)
            {
                SoundProvider.Instance.PlayPanningSound();
                _progress.SelectedMound.ReducePanCount();
                _panningFactory.ShakeMass();
            }
        }

        /// <summary>
        /// Only flags completion and shows the searching location; the state change itself happens
        /// in DeactivatePanning once the device leaves the shake pose.
        /// </summary>
        private void SwitchStateToLoot()
        {
            _panningComplete = true;
            GameModel.Instance.LevelsFactory.SwitchToSearchingLocation();
        }
    }
}
