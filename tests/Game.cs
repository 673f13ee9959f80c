using System;
using System.Globalization;
using System.IO;
using Player;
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

        /// <summary>A new folder past the camera permission step, on the tutorial's searching screen.</summary>
        public static string[] Permitted = { "wait 3.4", "press CameraPermissionPresenter.OKButtonClick", "wait 0.7" };
    }
}
