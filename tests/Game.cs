using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Player;
using UnityHost;
using Xunit;

// The game keeps static state: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Loads the player's scene in a data folder and feeds it the player's commands.</summary>
    public static class Game
    {
        static Game()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "mine-tests", Guid.NewGuid().ToString("N"));
        }

        /// <summary>Runs the commands (quit is implied by the end of input) and returns what was printed.</summary>
        public static string Run(string folder, params string[] commands)
        {
            StringWriter output = new StringWriter();
            Runner.Run(folder, new StringReader(string.Join("\n", commands) + "\n"), output);
            return output.ToString();
        }

        /// <summary>The text from the given marker on (the output after a command's effect).</summary>
        public static string After(this string output, string marker)
        {
            int at = output.IndexOf(marker, StringComparison.Ordinal);
            Assert.True(at >= 0, "missing: " + marker);
            return output.Substring(at);
        }

        /// <summary>From a first launch past the camera permission step, on the tutorial's searching screen.</summary>
        public static readonly string[] Permitted = { "wait 3.4", "press CameraPermissionPresenter.OKButtonClick", "wait 0.9" };

        /// <summary>Opens the mound with three taps, tilts the phone down and pans three times.</summary>
        public static readonly string[] Dig = { "look mound", "wait 0.5", "tap", "tap", "tap", "wait 0.3", "look down", "wait 0.5",
            "shake", "wait 0.2", "shake", "wait 0.2", "shake", "wait 0.4" };

        public static readonly string[] LookUp = { "look 0 0 1", "wait 0.5", "show" };

        /// <summary>The tutorial mine played through, from the first launch to the main menu.</summary>
        public static readonly string[] TutorialMine = Join(Permitted,
            new[] { "show", "press WelcomeTutorialPresenter.PassTutorial", "show", "press HowToDigTutorialPresenter.PassTutorial" },
            Dig.Take(6).ToArray(), new[] { "show" }, Dig.Skip(6).Take(2).ToArray(), new[] { "show", "press PanningTutorialPresenter.PanningTutorialPass" },
            Dig.Skip(8).ToArray(), new[] { "show" }, LookUp,
            new[] { "press DigsPerMoundTutorialPresenter.PassTutorial" }, Dig, LookUp,
            new[] { "press MoundClearedPresenter.OnContinueClicked", "wait 0.3", "show", "press ClearMineTutorialPresenter.PassTutorial" }, Dig, LookUp,
            Dig, LookUp, new[] { "press MoundClearedPresenter.OnContinueClicked", "wait 0.3", "show", "press MineClearedPresenter.OnContinueClicked", "wait 0.3", "show" });

        private static string _tutorialFolder, _tutorialOutput;

        /// <summary>What the tutorial mine printed (played once, on the first call).</summary>
        public static string TutorialOutput
        {
            get
            {
                if (_tutorialOutput == null)
                {
                    _tutorialFolder = NewFolder();
                    _tutorialOutput = Run(_tutorialFolder, TutorialMine);
                }
                return _tutorialOutput;
            }
        }

        /// <summary>A new data folder holding what the tutorial mine left: the next launch opens the main menu.</summary>
        public static string AfterTutorial()
        {
            Assert.NotNull(TutorialOutput);
            string folder = NewFolder();
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(_tutorialFolder)) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            return folder;
        }

        /// <summary>From a later launch to the main menu, the rank-up panel closed.</summary>
        public static readonly string[] MainMenu = { "wait 3.4", "press RankUpPresenter.CloseButtonClicked", "wait 0.1" };

        /// <summary>Loads the player's scene without the command loop, runs the test, then quits as the player does.</summary>
        public static string InScene(Action test)
        {
            StringWriter output = new StringWriter();
            Engine.Output = output;
            Engine.LoadScene(NewFolder(), MineScene.Build);
            try { test(); }
            finally { Engine.Quit(); }
            return output.ToString();
        }

        /// <summary>Runs the scene's frames for that long.</summary>
        public static void Frames(float seconds)
        {
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < until) { Engine.Frame(); System.Threading.Thread.Sleep(30); }
        }

        public static string[] Join(params string[][] parts) { return parts.SelectMany(p => p).ToArray(); }

        /// <summary>The sections of the output printed by show, in order.</summary>
        public static string[] Shows(this string output)
        {
            return output.Split(new[] { "State: " }, StringSplitOptions.None).Skip(1).Select(s => "State: " + s).ToArray();
        }
    }
}
