/*
 * Checks the tutorial mine from the text of player runs. Several tests read Game.TutorialOutput,
 * and the rest start new folders with the Game.Permitted steps. Each then matches states, spawned
 * clones, fill values and log lines in the show snapshots that Shows splits out.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>Tutorial screens, searching, panning, loot and cleared mounds on the tutorial mine, played once through the player.</summary>
    public class TutorialMineTests
    {
        [Fact]
        public void TutorialScreensShowOnceInOrderAndAreRememberedAcrossLaunches()
        {
            string output = Game.TutorialOutput;
            string[] screens = { "Welcome Tutorial", "How To Dig Tutorial", "Rotate Device Tutorial", "Panning Tutorial",
                "Digs Per Mound Tutorial", "Clear Mine Tutorial", "Progress Tutorial" };
            // The first clone of each screen must appear, in the listed order; the rotate screen
            // must be in exactly one show, and the welcome screen must be gone by the second.
            int[] first = screens.Select(s => output.IndexOf(s + "(Clone)", StringComparison.Ordinal)).ToArray();
            Assert.All(first, at => Assert.True(at > 0));
            Assert.Equal(first.OrderBy(at => at), first);
            Assert.Single(output.Shows(), s => s.Contains("Rotate Device Tutorial(Clone)"));
            Assert.DoesNotContain("Welcome Tutorial(Clone)", output.Shows()[1]);

            // A later launch from the after-tutorial folder closes the rank-up popup and must show
            // the progress tutorial in the menu; the saved tutorial flags are compared as an exact
            // string.
            string later = Game.Run(Game.AfterTutorial(), "wait 3.4", "press RankUpPresenter.CloseButtonClicked", "wait 0.1", "show");
            Assert.Contains("Progress Tutorial(Clone)", later.After("State: MainMenuState"));
            Assert.Contains("\"TutorialsSettings\": \"i:111\"", File.ReadAllText(Path.Combine(Game.AfterTutorial(), "playerprefs.json")));
        }

        [Fact]
        public void TheThirdTapOnTheMoundOpensItAndTapsBesideItCountNothing()
        {
            // Four taps while looking straight up must emit nothing, two taps on the mound emit 40
            // particles, and the third opens panning; the run plays exactly two mound sounds, so
            // taps beside the mound and the opening tap play none.
            string output = Game.Run(Game.NewFolder(), Game.Join(Game.Permitted, new[] { "look 0 1 0", "wait 0.5", "tap", "tap", "tap", "tap", "wait 0.2", "show",
                "look mound", "wait 0.5", "tap", "tap", "wait 0.2", "show", "tap", "wait 0.2", "show" }));
            string[] shows = output.Shows();
            Assert.StartsWith("State: SearchingGameState", shows[0]);
            Assert.Contains("emitted=0", shows[0]);
            Assert.StartsWith("State: SearchingGameState", shows[1]);
            Assert.Contains("emitted=40", shows[1]);
            Assert.Equal(2, Regex.Matches(output, "plays Mound [12]").Count);
            Assert.StartsWith("State: PanningGameState", shows[2]);
        }

        [Fact]
        public void ShakesPanOnlyWhileTiltedDownAndACompletedPanMovesOnWhenTiltedBack()
        {
            // Shakes before tilting down leave the fill at 0.00 with the rotate screen shown;
            // after looking down, two shakes raise it without Check Your Gold, a third completes
            // the pan with a Gold roll of 5 to 15 logged, and facing forward returns to searching.
            string output = Game.Run(Game.NewFolder(), Game.Join(Game.Permitted, new[] { "look mound", "wait 0.5", "tap", "tap", "tap", "wait 0.3",
                "shake", "wait 0.2", "shake", "wait 0.3", "show", "look down", "wait 0.5", "shake", "wait 0.2", "shake", "wait 0.5", "show",
                "shake", "wait 0.5", "show", "look 0 0 1", "wait 0.5", "show" }));
            string[] shows = output.Shows();
            Assert.Contains("Rotate Device Tutorial(Clone)", shows[0]);
            Assert.Contains("Fill fill=0.00", shows[0]);
            Assert.Contains("Panning Tutorial(Clone)", shows[1]);
            Assert.Matches("Fill fill=0\\.[1-9]", shows[1]);
            Assert.DoesNotContain("Check Your Gold", shows[1]);
            Assert.StartsWith("State: PanningGameState", shows[2]);
            Assert.Contains("Check Your Gold(Clone)", shows[2]);
            Assert.Matches("\nGold([5-9]|1[0-5])\n", output);
            Assert.StartsWith("State: SearchingGameState", shows[3]);
            Assert.Contains("Gold Item(Clone)", shows[3]);
        }

        [Fact]
        public void LootShowsItemByItemAndItsGoldReachesThePlayer()
        {
            string output = Game.TutorialOutput;
            // Each roll is logged as its own Gold line, and the run must roll four; on the first
            // return to searching the counter still reads 0 oz though the leaderboard already got
            // the first roll, and for rolls of 7, 9, 6 and 8 the menu would read 22 oz.
            int[] rolled = Regex.Matches(output, "\nGold(\\d+)\n").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            Assert.Equal(4, rolled.Length);
            string firstReturn = output.Shows().First(s => s.StartsWith("State: SearchingGameState") && s.Contains("Gold Item(Clone)"));
            Assert.Contains("textGoldCount \"0 oz\"", firstReturn);
            Assert.Contains("Leaderboard GOOGLE_LEADERBOARD_ID_PLACEHOLDER: reported " + rolled[0] + "\n", output);
            // The mine's last loot is dropped when the main menu opens (MainMenuState clears the mound's loot).
            Assert.Contains("goldAmount \"" + rolled.Take(3).Sum() + " oz\"", output.Shows().Last());
        }

        [Fact]
        public void ClearedMoundsLeadToANewMoundAndTheMinesLastToTheMainMenuWithANewLevel()
        {
            string[] shows = Game.TutorialOutput.Shows();
            // The mound-cleared screen belongs to MoundClearedState, the clear-mine tutorial
            // reports 1/2 mounds dug, and the run ends with the mine-cleared state and then the
            // menu.
            string moundCleared = shows.First(s => s.Contains("Mound Cleared(Clone)"));
            Assert.StartsWith("State: MoundClearedState", moundCleared);
            Assert.Contains("1/2 Mounds Dug", shows.First(s => s.Contains("Clear Mine Tutorial(Clone)")));
            Assert.StartsWith("State: MineClearedState", shows[shows.Length - 2]);
            Assert.Contains("Mine Cleared(Clone)", shows[shows.Length - 2]);
            string menu = shows.Last();
            Assert.StartsWith("State: MainMenuState", menu);
            Assert.Contains("previousLevelName \"TUTORIAL CREEK CAMP\"", menu);
            // The new level name takes one word from each of three fixed lists, and no state in
            // the run may fail to start.
            Assert.Matches("currentLevelName \"(KLONDIKE|YUKON|SIERRA) (CREEK|GULCH|RIDGE) (CLAIM|DIGGINGS|MINE)\"", menu);
            Assert.DoesNotContain("couldn't be started", Game.TutorialOutput);
        }
    }
}
