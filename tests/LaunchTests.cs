/*
 * Checks the launch path on fresh data folders: a first run goes from splash to the camera
 * permission panel and on to the tutorial's searching screen, and a second run on the same folder
 * reaches searching without the permission state. A theory feeds a granted and a denied answer. It
 * then checks the stored flag and whether the camera feed quad appears.
 */
using System.Linq;
using QUAREDEX.GoldRush;
using Xunit;

namespace Tests
{
    public class LaunchTests
    {
        [Fact]
        public void FirstLaunchAsksForTheCameraAndALaterOneGoesStraightToSearching()
        {
            string folder = Game.NewFolder();
            string first = Game.Run(folder, "show", "wait 3.4", "show", "press CameraPermissionPresenter.OKButtonClick", "wait 0.7",
                "press WelcomeTutorialPresenter.PassTutorial", "show");
            Assert.Contains("Splash(Clone)", first.After("State: SplashGameState"));
            Assert.Contains("Camera Permission(Clone)", first.After("State: CameraPermissionState"));
            Assert.Contains("How To Dig Tutorial(Clone)", first.After("State: SearchingGameState"));

            // Reuses the first run's folder, so this launch reads what the first one saved.
            string later = Game.Run(folder, "show", "wait 3.4", "show");
            Assert.DoesNotContain("CameraPermissionState", later);
            string searching = later.After("State: SearchingGameState");
            Assert.Contains("Mound(Clone)", searching);
            Assert.DoesNotContain("Welcome Tutorial(Clone)", searching);
        }

        [Theory]
        [InlineData("grant", true)]
        [InlineData("deny", false)]
        public void ThePermissionAnswerIsStoredAndOnlyAGrantShowsTheCameraFeed(string answer, bool granted)
        {
            string output = Game.Run(Game.NewFolder(), "permission " + answer, "wait 3.4", "press CameraPermissionPresenter.OKButtonClick",
                "wait 0.2", "show", "wait 0.5", "show");
            string searching = output.After("State: SearchingGameState");
            // Read after Run has returned, from the game's static model.
            Assert.Equal(granted, GameModel.HasCameraPermissions);
            Assert.Equal(granted, searching.Contains("Backplane"));
            Assert.Contains("Welcome Tutorial(Clone)", searching);
            Assert.Contains("TUTORIAL", searching);
            if (!granted) return;

            // The camera disabled and enabled again shows the feed on one quad.
            Game.InScene(() =>
            {
                // Frames runs in real time, so these calls span the same seconds as the scripted
                // waits.
                Game.Frames(3.4f);
                UnityEngine.Object.FindObjectOfType<CameraPermissionPresenter>().OKButtonClick();
                Game.Frames(0.8f);
                AR_CameraController.Instance.enabled = false;
                Game.Frames(0.1f);
                AR_CameraController.Instance.enabled = true;
                Game.Frames(0.1f);
                // Exactly one Backplane child: disabling and re-enabling the controller must not
                // add a second feed quad.
                Assert.Single(AR_CameraController.Instance.transform.Cast<UnityEngine.Transform>(), t => t.name == "Backplane");
            });
        }
    }
}
