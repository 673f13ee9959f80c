/*
 * Each test copies the save the tutorial mine left, except the pause test, which starts a fresh
 * folder past the permission step. It then runs one command script and asserts on its show
 * sections by index, so adding or removing a "show" in a script shifts every later index.
 * Durations and clocks are forced through "set" commands, so winter and the bonus level end within
 * seconds.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Main menu, rank up, winter, bonus codes and pause, from the main menu after the tutorial mine.</summary>
    public class MenuTests
    {
        private static readonly string[] Menu = Game.MainMenu;

        [Fact]
        public void MainMenuShowsProgressBadgesSettingsTheQuitPanelAndTheProgressTutorial()
        {
            // The folder is kept so its save files can be read after the run.
            string folder = Game.AfterTutorial();
            string output = Game.Run(folder, Game.Join(Menu, new[]
            {
                "swipe 540 500 540 1500", "show", "swipe 540 1500 540 500", "swipe 540 1500 560 1400", "show", "press ProgressTutorialPresenter.PassTutorial",
                "press MainMenuPresenter.OnSettingsClicked", "press SettingsPresenter.OnMusicToggleClicked", "show", "press SettingsPresenter.OnCloseClicked",
                "key Escape", "wait 0.1", "key Escape", "wait 0.1", "show", "press QuitPresenter.OnCancelClicked", "wait 0.1", "show",
                "press LevelBadgePresenter.PlayButtonClicked", "wait 0.2", "show", "press GameplayProgressPresenter.OnMenuClicked",
                "press PausePresenter.OnGoToMainMenuClicked", "wait 0.1", "press MainMenuPresenter.ResetSettings", "key Escape", "wait 0.1",
                "press QuitPresenter.OnQuitClicked", "wait 1", "show",
            }));
            string[] shows = output.Shows();
            string menu = shows[0];
            // The gold shown on the menu is reused as the expected XP: for 7 oz the labels must
            // read 7/100 XP and the bar fill=0.07, since the digits are padded to two after "0.".
            string gold = System.Text.RegularExpressions.Regex.Match(menu, "goldAmount \"(\\d+) oz\"").Groups[1].Value;
            Assert.Contains("rankName \"GREENHORN\"", menu);
            Assert.Contains("goldbarAmount \"0\"", menu);
            Assert.Contains("xpLable \"" + gold + "/100 XP\"", menu);
            Assert.Contains("expCounter \"" + gold + "/100 XP\"", menu);
            Assert.Contains("xpProgressBar fill=0." + gold.PadLeft(2, '0'), menu);
            Assert.Contains("Level Badge(Clone) anim=Previous", menu);
            Assert.Contains("previousMineGoldGained \"" + gold + " oz\"", menu);
            Assert.Contains("Level Badge(Clone) anim=Current", menu);
            Assert.Contains("Level Badge(Clone) anim=Locked", menu);
            Assert.Contains("goldCounter \"" + gold + " oz\"", menu);
            // shows[0] comes after the first swipe, shows[1] after two more.
            Assert.Contains("Progress Tutorial(Clone) anim= +ToGoldBars", menu);
            Assert.Contains("Progress Tutorial(Clone) anim= +ToRank", shows[1]);
            Assert.Contains("musicToggleText \"OFF\"", shows[2]);
            // Two Escape presses must leave exactly one quit panel, and cancelling removes it.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(shows[3], "Quit\\(Clone\\)"));
            Assert.DoesNotContain("Quit(Clone)", shows[4]);
            Assert.StartsWith("State: SearchingGameState", shows[5]);
            Assert.DoesNotContain("Game theme", output);
            // Six shows, not seven: the last show command comes after OnQuitClicked and prints no
            // section.
            Assert.Equal(6, shows.Length);
            // After ResetSettings and the quit, the save in README.MD must hold zero gold and a
            // false camera permission, and playerprefs.json must have no TutorialsSettings entry.
            string save = System.IO.File.ReadAllText(System.IO.Path.Combine(folder, "README.MD"));
            Assert.Contains("\"_gold\": 0,", save);
            Assert.Contains("\"_cameraPermissionsState\": false", save);
            Assert.DoesNotContain("TutorialsSettings", System.IO.File.ReadAllText(System.IO.Path.Combine(folder, "playerprefs.json")));
        }

        [Fact]
        public void GoldEarnsExperienceAndPassingAThresholdRanksUpOnTheMainMenuUpToTheTopRank()
        {
            // Gold is set directly mid-level, first 150 and then 1200, and each return to the main
            // menu shows the rank-up panel.
            string output = Game.Run(Game.AfterTutorial(), Game.Join(Menu, new[]
            {
                "press ProgressTutorialPresenter.PassTutorial", "press LevelBadgePresenter.PlayButtonClicked", "wait 0.2",
                "set GameModel.Progress.Gold 150", "press GameplayProgressPresenter.OnMenuClicked", "press PausePresenter.OnGoToMainMenuClicked", "wait 0.2", "show",
                "press RankUpPresenter.CloseButtonClicked", "press LevelBadgePresenter.PlayButtonClicked", "wait 0.2", "set GameModel.Progress.Gold 1200",
                "press GameplayProgressPresenter.OnMenuClicked", "press PausePresenter.OnGoToMainMenuClicked", "wait 0.2", "show",
            }));
            string[] shows = output.Shows();
            string menu = shows[0];
            Assert.Contains("rankName \"SEASONED MINER\"", menu);
            Assert.Contains("Rank Up(Clone) anim=SEASONED MINER", menu);
            Assert.Contains("goldAmount \"150 oz\"", menu);
            // The XP count is left open; only the threshold shown after the first rank-up, 1000,
            // is pinned.
            Assert.Matches("xpLable \"\\d+/1000 XP\"", menu);
            Assert.Contains("Rank Up(Clone) anim=GOLD TYCOON", shows[1]);
            // At the top rank the counter shows a four-digit value from 1000 to 1999 over 1000
            // rather than a new threshold.
            Assert.Matches("expCounter \"1\\d{3}/1000 XP\"", shows[1]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void WinterComesWhenTheMiningClockRunsOutAndCanBeSkippedOrWaitedOutOnItsPanelOrTheMenu()
        {
            // WinterDuration 2 and a mining clock of 1.5 s make winter arrive and pass within
            // seconds; the clock is set again to 0.2 s before each later winter.
            string output = Game.Run(Game.AfterTutorial(), Game.Join(Menu, new[]
            {
                "press ProgressTutorialPresenter.PassTutorial", "set Winter.WinterDuration 2", "press LevelBadgePresenter.PlayButtonClicked", "wait 0.2",
                "set Winter._miningTimeLeft 1.5", "press GameplayProgressPresenter.OnMenuClicked", "wait 1", "show", "press PausePresenter.OnCloseClicked",
                "wait 0.6", "show", "wait 1.2", "show", "press WinterIsHerePresenter.OnRestartGameForMoney", "wait 0.2", "show",
                "set Winter._miningTimeLeft 0.2", "wait 0.5", "show", "wait 2.8", "show",
                "set Winter._miningTimeLeft 0.2", "wait 0.5", "press WinterIsHerePresenter.OnWaitForWinterEnd", "wait 0.2", "show", "wait 2.2", "show",
            }));
            string[] shows = output.Shows();
            Assert.Contains("textProgressWinterIsComing \"00:01m until Winter\"", shows[0]);
            Assert.Contains("frost=0.", shows[1]);
            Assert.StartsWith("State: WinterHereGameState", shows[2]);
            // The first winter panel shows price 0 and the winter tutorial; the second one,
            // shows[4], shows price 10 and no tutorial.
            Assert.Contains("price \"0\"", shows[2]);
            Assert.Contains("Winter Tutorial(Clone)", shows[2]);
            Assert.Contains("frost=0.40", shows[2]);
            Assert.Contains("emission=50.0", shows[2]);
            Assert.StartsWith("State: SearchingGameState", shows[3]);
            // Restarting for money puts the clock back to about two minutes.
            Assert.Contains("01:59m until Winter", shows[3]);
            Assert.StartsWith("State: WinterHereGameState", shows[4]);
            Assert.Contains("price \"10\"", shows[4]);
            Assert.DoesNotContain("Winter Tutorial(Clone)", shows[4]);
            // With no button pressed, the 2 s winter ends within the 2.8 s wait and searching
            // resumes.
            Assert.StartsWith("State: SearchingGameState", shows[5]);
            Assert.Matches("01:5\\dm until Winter", shows[5]);
            // Waiting for winter's end from its panel goes to the main menu, whose badge counts
            // down and is Current again once 2.2 s more have passed.
            Assert.StartsWith("State: MainMenuState", shows[6]);
            Assert.Contains("anim=Winter", shows[6]);
            Assert.Contains("playIn \"00:01\"", shows[6]);
            Assert.Contains("Level Badge(Clone) anim=Current", shows[7]);
        }

        [Fact]
        public void BonusCodesAreCheckedAndAGoodOneGivesABonusLevelWhoseClockHoldsWhilePaused()
        {
            // nugget is rejected and motherlode accepted; with BonusDuration 3 the bonus level
            // ends within the final 3 s wait.
            string output = Game.Run(Game.AfterTutorial(), Game.Join(Menu, new[]
            {
                "press ProgressTutorialPresenter.PassTutorial", "press MainMenuPresenter.OnBonusEntryClicked", "type CodeInput nugget",
                "press BonusEntryPresenter.ActivateBonusClicked", "show", "type CodeInput motherlode", "press BonusEntryPresenter.ActivateBonusClicked", "wait 0.1", "show",
                "set Bonus.BonusDuration 3", "press LevelBadgePresenter.PlayButtonClicked", "wait 0.2", "press GameplayProgressPresenter.OnMenuClicked", "wait 1.5",
                "show", "press PausePresenter.OnCloseClicked", "wait 0.2", "show", "wait 3", "show",
                "press MainMenuPresenter.OnBonusEntryClicked", "type CodeInput motherlode", "press BonusEntryPresenter.ActivateBonusClicked", "show",
            }));
            string[] shows = output.Shows();
            // The code field shows the entry in capitals.
            Assert.Contains("bonusCodeField \"NUGGET\"", shows[0]);
            Assert.Contains("wrongCodeField", shows[0]);
            Assert.Contains("Level Badge(Clone) anim=Bonus", shows[1]);
            Assert.Contains("twoMinToStartLable \"02:00 MINUTES TO GRAB THE GOLD\"", shows[1]);
            Assert.Contains("bonusButton interactable=false", shows[1]);
            Assert.Contains("textLevelName \"BONUS GOLDEN VEIN\"", shows[2]);
            Assert.Contains("00:02m until Winter", shows[2]);
            // The clock must still read 00:02 after 1.5 s in pause and 0.2 s after closing it.
            Assert.Contains("00:02m until Winter", shows[3]);
            Assert.StartsWith("State: MainMenuState", shows[4]);
            Assert.Contains("Level Badge(Clone) anim=Current", shows[4]);
            Assert.Contains("previousLevelName \"BONUS GOLDEN VEIN\"", shows[4]);
            // The part of shows[4] after the first pos1 and before the first pos2 must not name
            // the bonus level.
            Assert.DoesNotContain("BONUS GOLDEN VEIN\"", shows[4].Split("pos2")[0].Split("pos1")[1]);
            // A code used once shows codeWasEnteredField on a second entry.
            Assert.Contains("codeWasEnteredField", shows[5]);
            Assert.Contains("Audio Music plays Bonus level theme (loop)", output);
        }

        [Fact]
        public void PauseHoldsTheGameAndItsTutorialVariantHidesReturnToCamp()
        {
            // Starts on the tutorial's searching screen, so the first pause panel is the tutorial
            // variant.
            string tutorial = Game.Run(Game.NewFolder(), Game.Join(Game.Permitted, new[]
            {
                "press GameplayProgressPresenter.OnMenuClicked", "show", "press PauseTutorialPresenter.OnSoundsToggleClicked", "show",
                "press PauseTutorialPresenter.OnCloseClicked", "wait 0.1", "show", "look mound", "wait 0.5", "tap", "tap", "tap", "look down", "wait 0.5",
                "press PanningPresenter.OnPauseClicked", "shake", "wait 0.2", "shake", "wait 0.2", "shake", "wait 0.3", "show",
                "press PausePresenter.OnCloseClicked", "wait 0.1", "shake", "wait 0.2", "shake", "wait 0.2", "shake", "wait 0.3", "show",
                "press PanningPresenter.OnPauseClicked", "press PausePresenter.OnGoToMainMenuClicked", "wait 0.2", "show",
            }));
            string[] shows = tutorial.Shows();
            Assert.Contains("Pause Tutorial(Clone)", shows[0]);
            Assert.DoesNotContain("returnToCampButton", shows[0]);
            Assert.Contains("soundsToggleText \"OFF\"", shows[1]);
            Assert.DoesNotContain("Pause Tutorial(Clone)", shows[2]);
            // Shakes made while paused must not reach the panning: Check Your Gold appears only
            // after the pause closes and three more shakes.
            Assert.Contains("Pause(Clone)", shows[3]);
            Assert.DoesNotContain("Check Your Gold", shows[3]);
            Assert.Contains("Check Your Gold(Clone)", shows[4]);
            // Leaving through the pause menu during the tutorial reaches the main menu.
            Assert.StartsWith("State: MainMenuState", shows[5]);
        }
    }
}
