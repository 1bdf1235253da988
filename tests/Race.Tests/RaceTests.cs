/*
 * Plays career stages and licence tests through the host game and checks the printed views and the
 * saved progress. Tests reach the stage choice with ToStageChoice. Tests that need progress first
 * build a save with SaveWithStagesUnlocked, which runs the game once and then flips stage locks in
 * the save text. Outcomes come from waiting fixed frame counts, sometimes holding the left arrow
 * to steer into the side. The tests then read the settle views and the save's gold, stage unlocks,
 * try counts and licence level. The loss tests also read the log a test server received.
 */
using System.IO;
using Xunit;

namespace Race.Tests
{
    // Choose a career stage, load the race with its countdown, drive with the HUD,
    // pause and give up, finish the laps and see the result and awards.
    public class RaceTests
    {
        /// <summary>
        /// Goes past the audit notice and the sign-in into the city, then Compete opens the stage
        /// choice and prints it.
        /// </summary>
        static readonly string[] ToStageChoice =
        {
            "frames 1200", "click AuditView/Bg/SureBtn", "frames 100", "click SignInView/Bg/CloseBtn", "frames 20",
            "click CompeteBtn", "frames 100", "show LevelView",
        };

        static string[] Then(params string[] more) { return Game.Then(ToStageChoice, more); }

        [Fact]
        public void ChoosingStageOneLoadsTheRaceAndTheCountdownStartsIt()
        {
            using Game game = new Game();
            // 600 frames after the start view, the countdown must be over and the clock must read
            // between 1 and 9 seconds.
            string output = game.Run(Then("click LevelView/Bg/GoBtn", "frames 20", "show StartView", "frames 600", "show RacingView", "show GSRacingView3D"));
            Assert.Contains("LevelView/Bg/Mask/ScrollView/Stage_0/StageCont/StageName/Text \"Stage 1\"", output);
            // On a fresh save, the second stage card carries NoOk.
            Assert.Contains("LevelView/Bg/Mask/ScrollView/Stage_1/NoOk", output);
            Assert.Contains("UIRoot/UIRoot2D/StartView", output);
            Assert.Contains("RacingView/RankList/5/Name", output);
            Assert.Contains("Circle/CircleInfo \"1/2圈\"", output);
            Assert.Matches("GameTime/Time \"00:0[1-9]", output);
        }

        [Fact]
        public void RestartingFromThePauseViewRunsTheRaceAgainFromItsCountdown()
        {
            using Game game = new Game();
            // 700 frames take the race past its countdown before the pause. After Restart, the
            // start view must print again and, 600 frames later, the clock must be running.
            string output = game.Run(Then("click LevelView/Bg/GoBtn", "frames 700", "click RacingView/SetBtn", "frames 50",
                "click PauseView/OtherStage/Restart/RestartBtn", "frames 20", "show StartView", "frames 600", "show RacingView"));
            Assert.Contains("UIRoot/UIRoot2D/StartView", output);
            Assert.Matches("GameTime/Time \"00:0[1-9]", output);
        }

        [Fact]
        public void GivingUpFromThePauseViewReturnsToTheCityWithNothingAwarded()
        {
            using Game game = new Game();
            string output = game.Run(Then("click LevelView/Bg/GoBtn", "frames 700", "click RacingView/SetBtn", "frames 50",
                "show PauseView", "click PauseView/OtherStage/GiveUp/GiveUpBtn", "frames 300", "show MainView/BottonBtn",
                "click CompeteBtn", "frames 100", "show LevelView/Bg/GoBtn"));
            Assert.Contains("UIRoot/UIRoot2D/PauseView/OtherStage/GiveUp/GiveUpBtn", output);
            // The city's buttons must print before the stage choice's Go button, so the game came
            // back to the city and Compete still works.
            Assert.Matches("MainView/BottonBtn/CompeteBtn[\\s\\S]*LevelView/Bg/GoBtn", output);
            string prefs = game.Prefs;
            Assert.Contains("\\u0022GOLD\\u0022:0", prefs);
            Assert.Contains("\\u0022_stageId\\u0022:2,\\u0022_isUnlock\\u0022:false", prefs);
        }

        [Fact]
        public void ClassicStageOneEndsAfterTheLapsWithRankAndGoldAndUnlocksStageTwo()
        {
            using Game game = new Game();
            // With no driving commands, 2000 frames are enough for stage 1 to end. The player must
            // place first and gain 250 gold, which is also saved.
            string output = game.Run(Then("click LevelView/Bg/GoBtn", "frames 2000", "show RaceSettle"));
            Assert.Contains("InfoDes/InfoType \"Rank:\"", output);
            Assert.Contains("InfoDes/InfoContent \"1\"", output);
            Assert.Contains("GoldAbout/MoneyNum \"x250\"", output);
            string prefs = game.Prefs;
            Assert.Contains("\\u0022GOLD\\u0022:250", prefs);
            Assert.Contains("\\u0022_stageId\\u0022:2,\\u0022_isUnlock\\u0022:true", prefs);
        }

        // A saved game with the career stages up to `stage` unlocked, as winning the ones before does,
        // and one more edit of the save if given.
        static Game SaveWithStagesUnlocked(int stage, string edit = null, string replacement = null)
        {
            Game game = new Game();
            // This run goes only past the audit notice so that a save file exists. The caller owns
            // the returned game and must dispose it.
            game.Run("frames 1200", "click AuditView/Bg/SureBtn", "frames 100");
            string file = game.SaveFile;
            string prefs = File.ReadAllText(file);
            // Flips stage ids 2 through stage, so stage 3 unlocks 2 and 3; for a stage below 2
            // nothing changes.
            for (int id = 2; id <= stage; id++)
                prefs = prefs.Replace("\\u0022_stageId\\u0022:" + id + ",\\u0022_isUnlock\\u0022:false", "\\u0022_stageId\\u0022:" + id + ",\\u0022_isUnlock\\u0022:true");
            // The edit replaces every occurrence after the unlocks are done. If it is not found,
            // the save is written unchanged.
            if (edit != null) prefs = prefs.Replace(edit, replacement);
            File.WriteAllText(file, prefs);
            return game;
        }

        /// <summary>
        /// Each row gives the stage, the mode text its settle view shows, the frames to wait for it
        /// to end without input, and the gold the save must hold afterwards.
        /// </summary>
        [Theory]
        [InlineData(2, "计时赛（安全赛）", 3000, 200)]
        [InlineData(3, "6人淘汰赛", 4500, 250)]
        [InlineData(4, "1v1追逐赛", 3000, 200)]
        public void TimedKnockoutAndPursuitStagesEndByTheirRuleAndUnlockTheNextStage(int stage, string mode, int frames, int gold)
        {
            using Game game = SaveWithStagesUnlocked(stage);
            string output = game.Run(Then("click LevelView/Bg/GoBtn", "frames " + frames, "show RaceSettle"));
            Assert.Contains(mode, output);
            Assert.Contains("InfoDes/InfoContent \"1\"", output);
            string prefs = game.Prefs;
            Assert.Contains("\\u0022GOLD\\u0022:" + gold, prefs);
            Assert.Contains("\\u0022_stageId\\u0022:" + (stage + 1) + ",\\u0022_isUnlock\\u0022:true", prefs);
        }

        // Held into the side: the knockout player is knocked out, the timed stage runs out of time, the
        // pursuit stage finishes behind the rival; each fails, counts a try and sends its log.
        [Theory]
        [InlineData(3, 2400, 100)]
        [InlineData(2, 9500, 100)]
        [InlineData(4, 800, 600)]
        public void LostKnockoutTimedAndPursuitStagesFailUnlockNothingAndCountATryOnTheServer(int stage, int held, int frames)
        {
            using Game game = SaveWithStagesUnlocked(stage);
            using ServerTests.Server server = new ServerTests.Server(game);
            // After 250 frames the left arrow is held for held frames and released, then frames
            // more pass before the result shows. The rows use 2400 and 100 for stage 3, 9500 and
            // 100 for stage 2, and 800 and 600 for stage 4.
            string output = game.Run(Then("click LevelView/Bg/GoBtn", "frames 250", "key LeftArrow", "frames " + held, "unkey LeftArrow",
                "frames " + frames, "show RaceSettle/Top/PlayerResult"));
            Assert.Contains("RaceSettle/Top/PlayerResult/NoPass", output);
            string prefs = game.Prefs;
            Assert.Contains("\\u0022_stageId\\u0022:" + (stage + 1) + ",\\u0022_isUnlock\\u0022:false", prefs);
            // The first driver must stay at level 1 and locked, and the save must hold exactly one
            // try for this stage.
            Assert.Contains("\\u0022_roleId\\u0022:0,\\u0022_roleLevel\\u0022:1,\\u0022_isUnLock\\u0022:false", prefs);
            Assert.Contains("\\u0022_try\\u0022:{\\u0022" + stage + "\\u0022:1}", prefs);
            // The first log the server received must name this stage as its hurdle.
            Assert.Equal(stage, (int)server.State()["userLogs"][0]["hurdle"]);
        }

        [Fact]
        public void ATappedStageCardIsTheStageGoStarts()
        {
            using Game game = SaveWithStagesUnlocked(3);
            // Stage_1 is the second card, stage 2, so Go must start the mode text of the stage 2
            // row.
            string output = game.Run(Then("click Stage_1/StageCont/Btn", "frames 100", "click LevelView/Bg/GoBtn", "frames 100"));
            Assert.Contains("计时赛（安全赛）", output);
        }

        [Fact]
        public void PassingTheFirstLicenceTestShowsTheNewLicenceAndSavesIt()
        {
            using Game game = SaveWithStagesUnlocked(3, "\\u0022_roleId\\u0022:0,\\u0022_roleLevel\\u0022:1,\\u0022_isUnLock\\u0022:false",
                "\\u0022_roleId\\u0022:0,\\u0022_roleLevel\\u0022:3,\\u0022_isUnLock\\u0022:true");
            // Driver 0 is already raised to level 3 and unlocked. 3000 frames without input pass
            // licence 1, and the top-level LicenseLevel is saved with plain quotes.
            string output = game.Run("frames 1200", "click AuditView/Bg/SureBtn", "frames 100", "click SignInView/Bg/CloseBtn", "frames 20",
                "click LicenseBtn", "frames 100", "show LicenseView", "click LicenseView/Bottom/GoBtn", "frames 3000", "show LicenseSettleView");
            Assert.Contains("LicenseView/Top/LicenseGradeBtn/LicenseGrade_1/LicenseName \"Licence 1\"", output);
            Assert.Contains("驾照幽灵赛", output);
            Assert.Contains("LicenseSettleView/VictoryBg/CarPos/Bg/PriceBg/Text", output);
            string prefs = game.Prefs;
            Assert.Contains("\"LicenseLevel\":1", prefs);
        }

        [Fact]
        public void ATappedSecondLicenceTierIsRefusedUntilTheFirstIsPassedAndThenStarts()
        {
            using Game game = SaveWithStagesUnlocked(3, "\\u0022_roleId\\u0022:0,\\u0022_roleLevel\\u0022:1,\\u0022_isUnLock\\u0022:false",
                "\\u0022_roleId\\u0022:0,\\u0022_roleLevel\\u0022:3,\\u0022_isUnLock\\u0022:true");
            // Selects the second licence tier and presses Go. The tip is shown at once, and 300
            // frames give a race time to start if one had been allowed.
            string[] tier2 = { "frames 1200", "click AuditView/Bg/SureBtn", "frames 100", "click SignInView/Bg/CloseBtn", "frames 20",
                "click LicenseBtn", "frames 100", "click LicenseGrade_2/2", "click LicenseView/Bottom/GoBtn", "show TipView", "frames 300" };
            string output = game.Run(tier2);
            Assert.Contains("TipView/Bg/Text \"Cannot take this test yet\"", output);
            Assert.DoesNotContain("驾照幽灵赛", output);
            // Passed licence 1 and levelled to its driver cap, LV5, which is what tier 2 needs.
            File.WriteAllText(game.SaveFile, game.Prefs.Replace("\"LicenseLevel\":0", "\"LicenseLevel\":1").Replace("\\u0022_roleLevel\\u0022:3", "\\u0022_roleLevel\\u0022:5"));
            // After LicenseLevel is raised to 1 and the driver to level 5, the same commands must
            // start the race with no tip.
            output = game.Run(tier2);
            Assert.DoesNotContain("TipView/Bg/Text", output);
            Assert.Contains("驾照幽灵赛", output);
        }

        [Fact]
        public void SteeringIntoTheSideFailsTheLicenceTestAndTheCityReopensTheLicenceView()
        {
            using Game game = SaveWithStagesUnlocked(3, "\\u0022_roleId\\u0022:0,\\u0022_roleLevel\\u0022:1,\\u0022_isUnLock\\u0022:false",
                "\\u0022_roleId\\u0022:0,\\u0022_roleLevel\\u0022:3,\\u0022_isUnLock\\u0022:true");
            // LeftArrow is pressed 250 frames in and is never released. 450 frames later the fail
            // panel must show. 400 frames after that the city has reopened the licence view, and
            // the saved licence level is still 0.
            string output = game.Run("frames 1200", "click AuditView/Bg/SureBtn", "frames 100", "click SignInView/Bg/CloseBtn", "frames 20",
                "click LicenseBtn", "frames 100", "click LicenseView/Bottom/GoBtn", "frames 250", "key LeftArrow", "frames 450",
                "show LicenseSettleView", "frames 400", "show LicenseView/Top");
            Assert.Contains("LicenseSettleView/FailBg", output);
            Assert.DoesNotContain("LicenseSettleView/VictoryBg", output);
            Assert.Contains("LicenseView/Top/LicenseGradeBtn/LicenseGrade_1/LicenseName \"Licence 1\"", output);
            Assert.Contains("\"LicenseLevel\":0", game.Prefs);
        }

        // The failed test's flag is cleared when the textbook race is set up, so the city after that
        // race does not open the licence view again.
        [Fact]
        public void ATextbookRaceAfterAFailedLicenceTestReturnsToTheCityWithoutTheLicenceView()
        {
            using Game game = SaveWithStagesUnlocked(3, "\\u0022_roleId\\u0022:0,\\u0022_roleLevel\\u0022:1,\\u0022_isUnLock\\u0022:false",
                "\\u0022_roleId\\u0022:0,\\u0022_roleLevel\\u0022:3,\\u0022_isUnLock\\u0022:true");
            // The same failed test runs, this time releasing the key. The low guide is then
            // chosen, which queues the textbook race, and the root is shown 1300 frames later.
            string output = game.Run("frames 1200", "click AuditView/Bg/SureBtn", "frames 100", "click SignInView/Bg/CloseBtn", "frames 20",
                "click LicenseBtn", "frames 100", "click LicenseView/Bottom/GoBtn", "frames 250", "key LeftArrow", "frames 450", "unkey LeftArrow",
                "frames 400", "show LicenseView/Top", "click GuideChoose/Info/1/CellBtn", "click GuideChoose/Btn/Btn", "frames 1300", "show UIRoot/UIRoot2D");
            // The last root listing splits the output: the licence view must appear before it, and
            // the city's Compete button, with no licence view, after it.
            int city = output.LastIndexOf("UIRoot/UIRoot2D\n");
            Assert.Contains("LicenseView/Top/LicenseGradeBtn", output.Substring(0, city));
            Assert.Contains("UIRoot/UIRoot2D/MainView/BottonBtn/CompeteBtn", output.Substring(city));
            Assert.DoesNotContain("LicenseView", output.Substring(city));
        }
    }
}
