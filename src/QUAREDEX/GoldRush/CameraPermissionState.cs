/*
 * Waits for the OK button on the camera permission prompt, asks the platform for camera access,
 * then records the answer and starts the tutorial search.
 */
namespace QUAREDEX.GoldRush
{
    public class CameraPermissionState : AbstractGameState
    {
        public override void Prepare()
        {
            CameraPermissionPresenter.OnOKButtonClicked += RequestPermissions;
        }

        public override void Execute()
        {
        }
        
        public override void Finish()
        {
            CameraPermissionPresenter.OnOKButtonClicked -= RequestPermissions;
        }

        void RequestPermissions()
        {
            PermissionProvider.Instance.RequestPermission(ProcessCameraPermisions);
        }

        void ProcessCameraPermisions(bool hasPermissions)
        {
            GameModel.HasCameraPermissions = hasPermissions;
            // Marks the prompt as answered whether or not access was granted, so the splash screen
            // skips this state next time.
            GameModel.Instance.Progress.CameraPermissionsState = true;
            AR_CameraController.Instance.enabled = true;
            GameModel.Instance.LevelsFactory.BuildTutorial();
            GameModel.Instance.SwitchState(new SearchingGameState());
        }
    }
}
