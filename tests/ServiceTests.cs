/*
 * Checks saving, leaderboard, analytics, sound, pooling, UI counters and scene helpers in two
 * ways. Some tests run scripts through Game.Run from a save folder and search its text output and
 * playerprefs.json. Others run code inside Game.InScene against the loaded scene and advance it
 * with Game.Frames. Scripts built on Menu begin at the main menu with the progress tutorial
 * passed.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Player;
using QUAREDEX.GoldRush;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

namespace Tests
{
    /// <summary>Saving, leaderboard, analytics, sound, pool and the scene helpers.</summary>
    public class ServiceTests
    {
        private static readonly string[] Menu = Game.Join(Game.MainMenu, new[] { "press ProgressTutorialPresenter.PassTutorial" });

        [Fact]
        public void ProgressCodesTutorialsAndClocksComeBackOnTheNextLaunch()
        {
            string folder = Game.AfterTutorial();
            // The first launch sets the mining clock to 30.5 and gold to 77, goes through the
            // pause menu back to the main menu, enters the code in lower case and starts the bonus
            // level, leaving the clock to run for 1.2 s.
            string first = Game.Run(folder, Game.Join(Menu, new[]
            {
                "press LevelBadgePresenter.PlayButtonClicked", "wait 0.2", "set Winter._miningTimeLeft 30.5", "set GameModel.Progress.Gold 77",
                "press PausePresenter.OnGoToMainMenuClicked", "press GameplayProgressPresenter.OnMenuClicked", "press PausePresenter.OnGoToMainMenuClicked", "wait 0.1",
                "press MainMenuPresenter.OnBonusEntryClicked", "type CodeInput bonanza", "press BonusEntryPresenter.ActivateBonusClicked", "wait 0.1",
                "press LevelBadgePresenter.PlayButtonClicked", "wait 1.2",
            }));
            float mining = float.Parse(Regex.Match(File.ReadAllText(Path.Combine(folder, "playerprefs.json")), "\"MiningTimeLeft\": \"f:([0-9.]+)").Groups[1].Value);
            Assert.InRange(mining, 20f, 30.5f);
            // The second launch waits in the menu and enters the same code again; its second show
            // must report the code as already entered.
            string later = Game.Run(folder, "wait 3.4", "show", "press MainMenuPresenter.OnBonusEntryClicked", "type CodeInput bonanza",
                "press BonusEntryPresenter.ActivateBonusClicked", "wait 0.1", "show");
            // Gold of 77 stays under the first rank cap of 100, so no rank-up popup is expected;
            // the bonus level must be current, with the countdown starting at 01:5.
            string menu = later.Shows()[0];
            Assert.StartsWith("State: MainMenuState", menu);
            Assert.Contains("goldAmount \"77 oz\"", menu);
            Assert.Contains("currentLevelName \"BONUS GOLDEN VEIN\"", menu);
            Assert.Contains("Level Badge(Clone) anim=Bonus", menu);
            Assert.Contains("twoMinToStartLable \"01:5", menu);
            Assert.DoesNotContain("Rank Up(Clone)", menu);
            Assert.Contains("codeWasEnteredField", later.Shows()[1]);
            // Between the two reads the clock must fall by 1 to 10 seconds, so the second launch
            // counts down from the restored value instead of resetting it.
            float restored = float.Parse(Regex.Match(File.ReadAllText(Path.Combine(folder, "playerprefs.json")), "\"MiningTimeLeft\": \"f:([0-9.]+)").Groups[1].Value);
            Assert.InRange(restored, mining - 10f, mining - 1f);
        }

        [Fact]
        public void PauseAndFocusLossSaveProgressAndClocks()
        {
            string folder = null;
            Game.InScene(() =>
            {
                folder = Application.persistentDataPath;
                GameModel.Instance.Progress.ResetLevelProgress("YUKON RIDGE MINE", false, 3);
                // Each callback is followed by a read of README.MD, which must hold the level name
                // set just before it, so a pause alone and a focus loss alone each write the save.
                Engine.Call(GameModel.Instance, "OnApplicationPause", true);
                Assert.Contains("YUKON RIDGE MINE", File.ReadAllText(Path.Combine(folder, "README.MD")));
                GameModel.Instance.Progress.ResetLevelProgress("SIERRA CREEK CLAIM", false, 3);
                Engine.Call(GameModel.Instance, "OnApplicationFocus", false);
                Assert.Contains("SIERRA CREEK CLAIM", File.ReadAllText(Path.Combine(folder, "README.MD")));
                Engine.Call(Bonus.Instance, "OnApplicationPause", true);
                Engine.Call(Winter.Instance, "OnApplicationFocus", false);
                string prefs = File.ReadAllText(Path.Combine(folder, "playerprefs.json"));
                Assert.Contains("BonusValidUntil", prefs);
                Assert.Contains("MiningTimeLeft", prefs);
            });
        }

        [Fact]
        public void ScoresWaitForSignInAndTheBoardShowsTheBest()
        {
            string output = Game.Run(Game.NewFolder(), "press LeaderboardProvider.ReportScore 10", "press LeaderboardProvider.ReportScore 42", "wait 1.5",
                "press LeaderboardProvider.ShowLeaderboard");
            // Sign-in must come before the report of 42, and 10 is never reported, so scores sent
            // before sign-in wait and only the higher one goes out; the board then lists the local
            // player with 42.
            int signedIn = output.IndexOf("Signed in: Local player", StringComparison.Ordinal);
            Assert.True(signedIn > 0);
            Assert.True(output.IndexOf("reported 42", StringComparison.Ordinal) > signedIn);
            Assert.DoesNotContain("reported 10", output);
            Assert.Contains("Leaderboard GOOGLE_LEADERBOARD_ID_PLACEHOLDER: Local player 42", output);
        }

        [Fact]
        public void AnalyticsSendsOneHitEachTwoSecondsEventsFirst()
        {
            string output = Game.Run(Game.NewFolder(), "wait 2.5");
            Assert.Contains("GA screen: Splash", output);

            // A screen and two events are queued in one frame, yet over 2.4 s only the two events
            // go out, in order: events are sent before the screen, and at two seconds apart no
            // more than two hits fit. A missing value is sent as 0.
            string window = Game.InScene(() =>
            {
                GAv4Wrapper.Instance.SendGAScreen(EventScreen.Settings);
                GAv4Wrapper.Instance.SendGAEvent(GABaseEvent.EventType.Pause);
                GAv4Wrapper.Instance.SendGAEvent(GABaseEvent.EventType.LevelComplete, 5);
                Game.Frames(2.4f);
            });
            string[] hits = window.Split('\n').Where(l => l.StartsWith("GA ")).ToArray();
            Assert.Equal(new[]
            {
                "GA event: category=ui_action action=button_press label=pause value=0",
                "GA event: category=game_event action=level_complete label= value=5",
            }, hits);
        }

        [Fact]
        public void ThemesAndEffectsPlayAndTheTogglesSilenceThem()
        {
            string output = Game.Run(Game.AfterTutorial(), Game.Join(Menu, new[]
            {
                "press MainMenuPresenter.OnSettingsClicked", "press SettingsPresenter.OnSoundsToggleClicked", "press SettingsPresenter.OnCloseClicked",
                "press LevelBadgePresenter.PlayButtonClicked", "wait 0.2", "look mound", "wait 0.5", "tap", "press GameplayProgressPresenter.OnMenuClicked",
                "press PausePresenter.OnSoundsToggleClicked", "press PausePresenter.OnMusicToggleClicked", "press PausePresenter.OnCloseClicked", "wait 0.1", "tap",
                "tap", "look down", "wait 0.5", "shake", "wait 0.3",
            }));
            // The silent window runs from the first ButtonClick to the toggle sound on the pause
            // screen; within it the game theme plays but no mound or play-button effect does,
            // since sounds were switched off in settings.
            string silent = output.After("plays ButtonClick\n").Substring(0, output.After("plays ButtonClick\n").IndexOf("Audio Effects 1 plays ButtonToogleSettings", StringComparison.Ordinal));
            Assert.Contains("Audio Music plays Main menu theme (loop)", output);
            Assert.Contains("Audio Music plays Game theme (loop)", silent);
            Assert.DoesNotContain("plays Mound", silent);
            Assert.DoesNotContain("plays ButtonPlay", silent);
            // After the pause screen turns sounds back on and music off, the taps and the shake
            // must give mound and panning effects and no theme.
            string loud = output.After("Audio Effects 1 plays ButtonToogleSettings");
            Assert.Matches("Effects \\d plays Mound [12]", loud);
            Assert.Matches("Audio Panning plays Panning [12]", loud);
            Assert.DoesNotContain("theme", loud);

            // A theme played or continued while the last one fades out (mine cleared, then the main menu) keeps playing.
            Game.InScene(() =>
            {
                SoundProvider sound = SoundProvider.Instance;
                AudioSource music = (AudioSource)typeof(SoundProvider).GetField("loopAudioSource", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(sound);
                foreach (Action play in new Action[] { sound.PlayMainMenuTheme, sound.ContinueLoopTheme })
                {
                    // Each play call comes 0.5 s into the stop's fade; 2 s later the source must
                    // still play at full volume 1, so the fade neither stops nor dims the new
                    // theme.
                    sound.StopLoopTheme();
                    Game.Frames(0.5f);
                    play();
                    Game.Frames(2f);
                    Assert.True(music.isPlaying);
                    Assert.Equal(1f, music.volume);
                }
            });
        }

        [Fact]
        public void PoolHandsOutIdleInstancesByPrototypeOrNameAndTakesThemBack()
        {
            Game.InScene(() =>
            {
                Pool pool = Pool.Instance;
                // The prototype is the Gold child of the root Prefabs object, and the idle set is
                // the pool's children before any get.
                GameObject prototype = Engine.RootObjects.First(r => r.name == "Prefabs").transform.Cast<Transform>().First(t => t.name == "Gold").gameObject;
                GameObject[] idle = pool.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
                GameObject first = pool.Get(prototype), second = pool.Get("Gold"), third = pool.Get("Gold");
                // Gets by prototype and by name share one idle set, handed out last child first;
                // exactly three are idle, so the fourth get creates a new object named Gold with
                // no Clone suffix.
                Assert.Equal(idle.Reverse(), new[] { first, second, third });
                GameObject fresh = pool.Get(prototype);
                Assert.DoesNotContain(fresh, idle);
                Assert.Equal("Gold", fresh.name);
                // Retrieve deactivates the instance and puts it back under the pool, and the next
                // get by name returns that same instance.
                pool.Retrieve(first);
                Assert.False(first.activeSelf);
                Assert.Same(pool.transform, first.transform.parent);
                Assert.Same(first, pool.Get("Gold"));
                // A name lookup can return an object with a different name: Gold Nugget yields one
                // named Cylinder.
                Assert.Equal("Cylinder", pool.Get("Gold Nugget").name);
            });
        }

        [Fact]
        public void SceneHelpersFollowTheInspectorThePhoneAndTheTutorial()
        {
            string output = Game.Run(Game.NewFolder(), Game.Join(Game.Permitted, new[]
            {
                "set EventTester._raiseCameraLookAtMound true", "wait 0.3", "show", "tap", "tap", "wait 0.1", "show", "tap", "wait 0.2",
                "set EventTester._raiseReadyForShake true", "wait 0.2", "set EventTester._raiseShakeEvent true", "wait 0.2",
                "set EventTester._raiseNotReadyForShake true", "wait 0.1", "set EventTester._raiseShakeEvent true", "wait 1", "show",
                "look down", "wait 1.5", "shake", "wait 0.5", "show",
            }));
            string[] shows = output.Shows();
            // The camera must look at the mound, and the indicator must face from 0.8 above the
            // mound back toward the origin, each with a dot product above 0.99.
            Vector3 camera = Vector(Regex.Match(shows[0], "Camera looks (\\(.*\\))").Groups[1].Value);
            Vector3 mound = Vector(Regex.Match(shows[0], "Mound\\(Clone\\) at (\\(.*?\\))").Groups[1].Value);
            Vector3 indicator = Vector(Regex.Match(shows[0], "Indicator at .*? facing (\\(.*?\\))").Groups[1].Value);
            Assert.True(Vector3.Dot(camera, mound.normalized) > 0.99f);
            Assert.True(Vector3.Dot(indicator, -(mound + new Vector3(0, 0.8f, 0)).normalized) > 0.99f);
            Assert.Contains("moundPointer", shows[0]);
            // Two taps emit 40 particles; after the inspector's ready and shake raises, the
            // panning tutorial shows with a fill whose first decimal is 4 or 5, and a real shake
            // after looking down leaves the dish facing almost straight along z, with no Check
            // Your Gold yet.
            Assert.Contains("emitted=40", shows[1]);
            Assert.Contains("Panning Tutorial(Clone)", shows[2]);
            Assert.Matches("Fill fill=0\\.[45]", shows[2]);
            Assert.DoesNotContain("Check Your Gold", shows[3]);
            Assert.Matches("Layer 1 material _Diffuse=\\(-?0\\.\\d\\d, 0\\.(0[1-9]|[1-9])", shows[3]);
            Assert.Matches("_CutoffFactor=0\\.[1-9]", shows[3]);
            Assert.Matches("Dish at .* facing \\(-?0\\.0\\d, -?0\\.0\\d, 1\\.00\\)", shows[3]);

            string settings = Game.Run(Game.AfterTutorial(), Game.Join(Menu, new[] { "press MainMenuPresenter.OnSettingsClicked", "press Terms.OpenWebPage" }));
            Assert.Contains("Open URL: http://unity3d.com/", settings);
        }

        /// <summary>
        /// Parses text such as (0.10, 1.00, -2.50) into (0.1, 1, -2.5) by trimming the parentheses
        /// and splitting on a comma and a space; the text must use exactly that separator.
        /// </summary>
        private static Vector3 Vector(string text)
        {
            float[] v = text.Trim('(', ')').Split(", ").Select(float.Parse).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }

        [Fact]
        public void CountersStepToTheirTargetAndTheIOSAlternatesGrantAndQueueUntilSignIn()
        {
            Game.InScene(() =>
            {
                UICoroutineAnimator animator = UnityEngine.Object.FindObjectOfType<GameController>().gameObject.AddComponent<UICoroutineAnimator>();
                // StartCoroutine runs each coroutine to its first yield at once, so 1 oz shows
                // before any frame; after 0.3 s the text reaches 3 oz and the fill 0.25, one of
                // four.
                typeof(UICoroutineAnimator).GetField("_imageFillAmountStep", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(animator, 0.05f);
                Image image = animator.gameObject.AddComponent<Image>();
                Text text = animator.gameObject.AddComponent<Text>();
                image.fillAmount = 0f;
                animator.StartCoroutine(animator.AnimateImageFillAmountCoroutine(image, 1, 4));
                animator.StartCoroutine(animator.AnimateTextViewCounterCoroutine(text, 3, "{0} oz"));
                Assert.Equal("1 oz", text.text);
                Game.Frames(0.3f);
                Assert.Equal(0.25f, image.fillAmount);
                Assert.Equal("3 oz", text.text);

                // The permission check returns true at once, while the leaderboard's report and
                // show wait for sign-in, which happens only during the 1.2 s of frames; afterwards
                // onCompleteAction is null.
                Assert.True(new iOSPermissionProvider().CheckCameraPermission());
                iOSLeaderboard board = new iOSLeaderboard("IOS_BOARD");
                board.ReportScore(5);
                board.ShowLeaderboard();
                Assert.False(Social.Active.localUser.authenticated);
                Game.Frames(1.2f);
                Assert.True(Social.Active.localUser.authenticated);
                Assert.Null(board.onCompleteAction);
            });
        }
    }
}
