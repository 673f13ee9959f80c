/*
 * Shows the splash screen for a time set in the balance settings, then routes to the camera
 * permission prompt, the tutorial search or the main menu.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    public class SplashGameState : AbstractGameState
    {
        private float _timeToSwitchState;

        public override void Prepare()
        {
            GAv4Wrapper.Instance.SendGAScreen(EventScreen.Splash);
            // This is an absolute deadline; for example, at Time.time 2 with a 3 second duration,
            // the first Execute after 5 seconds switches state.
            _timeToSwitchState = Time.time + GameModel.Instance.Balance.SplashDurationInSeconds;
        }

        public override void Execute()
        {
            if (Time.time > _timeToSwitchState)
            {
                // This is true once the permission prompt was answered, and the grant itself is
                // read again from the platform on every launch.
                if (GameModel.Instance.Progress.CameraPermissionsState == true)
                {
                    GameModel.HasCameraPermissions = PermissionProvider.Instance.CheckPermission();
                    AR_CameraController.Instance.enabled = true;

                    if (GameModel.Instance.Progress.IsActiveLevelTutorial == true)
                    {
                        GameModel.Instance.SwitchState(new SearchingGameState());
                    }
                    else
                    {
                        GameModel.Instance.SwitchState(new MainMenuState());
                    }
                }
                else
                {
                    GameModel.Instance.SwitchState(new CameraPermissionState());
                }
            }
        }

        public override void Finish()
        {
        }
    }
}
