using System.IO;
using Xunit;

namespace Race.Tests
{
    // Jobs J27-J30: choose a career stage, load the race with its countdown, drive with the HUD,
    // pause and give up.
    public class RaceTests
    {
        static readonly string[] ToStageChoice =
        {
            "frames 1200", "click AuditView/Bg/SureBtn", "frames 100", "click SignInView/Bg/CloseBtn", "frames 20",
            "click CompeteBtn", "frames 100", "show LevelView",
        };

        static string[] Then(params string[] more)
        {
            string[] all = new string[ToStageChoice.Length + more.Length];
            ToStageChoice.CopyTo(all, 0);
            more.CopyTo(all, ToStageChoice.Length);
            return all;
        }

        [Fact]
        public void ChoosingStageOneLoadsTheRaceAndTheCountdownStartsIt()
        {
            using Game game = new Game();
            string output = game.Run(Then("click LevelView/Bg/GoBtn", "frames 20", "show StartView", "frames 600", "show RacingView", "show GSRacingView3D"));
            Assert.Contains("LevelView/Bg/Mask/ScrollView/Stage_0/StageCont/StageName/Text \"Stage 1\"", output);
            Assert.Contains("LevelView/Bg/Mask/ScrollView/Stage_1/NoOk", output);
            Assert.Contains("UIRoot/UIRoot2D/StartView", output);
            Assert.Contains("RacingView/RankList/5/Name", output);
            Assert.Contains("Circle/CircleInfo \"1/2圈\"", output);
            Assert.Matches("GameTime/Time \"00:0[1-9]", output);
        }

        [Fact]
        public void GivingUpFromThePauseViewReturnsToTheCityWithNothingAwarded()
        {
            using Game game = new Game();
            string output = game.Run(Then("click LevelView/Bg/GoBtn", "frames 700", "click RacingView/SetBtn", "frames 50",
                "show PauseView", "click PauseView/OtherStage/GiveUp/GiveUpBtn", "frames 300", "show MainView/BottonBtn"));
            Assert.Contains("UIRoot/UIRoot2D/PauseView/OtherStage/GiveUp/GiveUpBtn", output);
            Assert.Contains("UIRoot/UIRoot2D/MainView/BottonBtn/CompeteBtn", output);
            string prefs = File.ReadAllText(Path.Combine(game.SaveDir, "PlayerPrefs.json"));
            Assert.Contains("\\u0022GOLD\\u0022:0", prefs);
            Assert.Contains("\\u0022_stageId\\u0022:2,\\u0022_isUnlock\\u0022:false", prefs);
        }
    }
}
