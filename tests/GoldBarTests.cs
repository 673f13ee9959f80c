/*
 * Plays the bonus level to a gold bar on a copy of the post-tutorial save, then works the gold bar
 * form: one check per field, the age box, the terms panel with its scroll fader, and a submit.
 * Only show sections from the first GoldBarGameState one on are kept, so form[0] is the first show
 * in that state and each later index counts one show of the script.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class GoldBarTests
    {
        /// <summary>From the main menu after the tutorial: a bonus code, play, and a first pan (the bonus level always drops a gold bar).</summary>
        public static readonly string[] BonusGoldBar = Game.Join(
            Game.MainMenu, new[] { "press ProgressTutorialPresenter.PassTutorial", "press MainMenuPresenter.OnBonusEntryClicked", "type CodeInput bonanza", "press BonusEntryPresenter.ActivateBonusClicked", "wait 0.1",
                "press LevelBadgePresenter.PlayButtonClicked", "wait 0.3" }, Game.Dig, Game.LookUp);

        [Fact]
        public void TheFormChecksEachFieldAndSendsOnlyWhenAllAndTheAgeBoxAreGood()
        {
            string output = Game.Run(Game.AfterTutorial(), Game.Join(BonusGoldBar, new[]
            {
                "type NameInput  ab ", "type PhoneInput 1234567890a", "type EmailInput joe.example.com", "press GoldBarFoundPresenter.ToggleAge true",
                "press GoldBarFoundPresenter.ValidateName", "show", "press GoldBarFoundPresenter.ValidatePhone", "show",
                "type PhoneInput 12345678", "press GoldBarFoundPresenter.ValidatePhone", "show", "press GoldBarFoundPresenter.ValidateEmail", "show",
                "type NameInput Joe", "type PhoneInput 123456789", "type EmailInput joe@example.com", "press GoldBarFoundPresenter.ValidateAll", "show",
                "press GoldBarFoundPresenter.ToggleAge false", "show", "press GoldBarFoundPresenter.ToggleAge true",
                "press GoldBarFoundPresenter.ShowTerms", "tap 95 100", "tap 5 100", "tap 300 100", "press testScrollView.Add",
                "set TnCScrollFader.ScrollContent.anchoredPosition 0,232.5", "press TnCScrollFader.UpdateFader", "show",
                "press TermsAndConditionsPresenter.CloseButton", "press GoldBarFoundPresenter.SubmitForm", "wait 0.2", "show",
            }));
            string[] form = output.Shows().SkipWhile(s => !s.StartsWith("State: GoldBarGameState")).ToArray();
            Assert.Contains("WRONG_NAME Message", form[1]);
            Assert.Contains("WRONG_PHONE Message", form[2]);
            // Each check shows its own field's message: after the phone check the name message
            // from form[1] is gone.
            Assert.DoesNotContain("WRONG_NAME Message", form[2]);
            Assert.Contains("WRONG_PHONE Message", form[3]);
            Assert.Contains("WRONG_EMAIL Message", form[4]);
            Assert.Contains("sendButton interactable=false", form[4]);
            // Once all three fields are retyped and ValidateAll runs, no message is left and the
            // send button is on; form[6] shows that unticking the age box turns it off again.
            Assert.DoesNotContain("Message", form[5]);
            Assert.Contains("sendButton interactable=true", form[5]);
            Assert.Contains("sendButton interactable=false", form[6]);
            Assert.Contains("Row(Clone)", form[7]);
            Assert.Contains("Fader Top fill=1.00 alpha=0.50", form[7]);
            // The two Open URL lines must be adjacent, terms first, both coming from the taps on
            // the terms panel.
            Assert.Contains("Open URL: http://www.tvchannel.example/goldrush/the-game/terms-of-use\nOpen URL: http://www.tvchannel.example/goldrush/the-game/privacy-policy\n", output);
            // After the submit the game is back to searching.
            Assert.StartsWith("State: SearchingGameState", form[8]);
        }
    }
}
