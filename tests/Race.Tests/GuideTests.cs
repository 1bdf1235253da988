using System.IO;
using Xunit;

namespace Race.Tests
{
    // Choosing the tutorial type, the guided steps and feature unlocks, and the
    // textbook race that the guide script ends.
    public class GuideTests
    {
        static string[] InCity(params string[] then)
        {
            return Game.Then(new[] { "frames 1200", "click AuditView/Bg/SureBtn", "frames 100", "click SignInView/Bg/CloseBtn", "frames 5" }, then);
        }


        // JSON inside the saved JSON strings has its quotes written as \u0022.
        static string Q(string json) { return json.Replace("\"", "\\u0022"); }

        [Fact]
        public void TheLowGuideChosenOnAFreshSaveQueuesTheTextbookRace()
        {
            using Game game = new Game();
            string output = game.Run(InCity("show UIRoot/UIRoot2D/GuideChoose",
                "click GuideChoose/Info/1/CellBtn", "frames 5", "show GuideChoose/Info/Tip",
                "click GuideChoose/Btn/Btn", "frames 5", "show UIRoot/UIRoot2D/GuideChoose"));
            int chosen = output.IndexOf("GuideChoose/Info/Tip \"从来没有玩过赛车类型的游戏");
            Assert.True(chosen > 0);
            Assert.Contains("UIRoot/UIRoot2D/GuideChoose/Btn/Btn", output.Substring(0, chosen));
            Assert.DoesNotContain("UIRoot/UIRoot2D/GuideChoose", output.Substring(chosen));
            string prefs = game.Prefs;
            Assert.Contains(Q("\"_unfinish\":[100]"), prefs);
            Assert.Contains(Q("\"_guideType\":1"), prefs);
        }

        // The guide's texts type out in real time, so only their beginnings are looked for.
        [Fact]
        public void TheGuideTalksPointsAtCompeteAndOnStageTwoLeadsIntoTheGarageToItsParts()
        {
            using Game game = new Game();
            const string G = "UIRoot/UIRoot2D/Guide";
            string output = game.Run(InCity("click GuideChoose/Info/2/CellBtn", "click GuideChoose/Btn/Btn", "frames 100", "show " + G,
                "click " + G + "/GuideView/Btn", "frames 100", "show " + G, "click UIRoot/UIRoot2D/MainView/BottonBtn/CompeteBtn", "frames 10",
                "show " + G));
            int talk = output.IndexOf("GuideView/Dialogue/Text \"Welco");
            int step = output.IndexOf("GuideView/HardDialogue/Text \"Tap C");
            Assert.True(talk > 0 && step > talk);
            Assert.Contains("UIRoot/UIRoot2D/Guide/GuideView/Finger", output);
            int after = output.LastIndexOf(G + "\n");
            Assert.True(after > step);
            Assert.DoesNotContain("Guide/GuideView", output.Substring(after));
            string prefs = game.Prefs;
            Assert.Contains(Q("\"_guideType\":2"), prefs);
            // Guide 1 is neither pending nor waiting nor archived: it is done.
            Assert.Contains(Q("\"_unFinishMap\":[{\"_isFinish\":false,\"_guideId\":3,"), prefs);
            Assert.Contains(Q("\"_waitMap\":[],\"_waitingArchive\":[]"), prefs);

            // Stage 2 open unlocks the parts: the next group talks, opens the garage (a pop-view
            // step), tips a closer look, points softly at the parts and then, on a body-part tab,
            // waits for a part won.
            File.WriteAllText(game.SaveFile, prefs.Replace(Q("\"_stageId\":2,\"_isUnlock\":false"), Q("\"_stageId\":2,\"_isUnlock\":true")));
            output = game.Run(InCity("frames 100", "show " + G, "click " + G + "/GuideView/Btn", "frames 100", "show " + G,
                "click GarageView/NearBtn", "frames 100", "show " + G, "click GarageView/ModBtn", "frames 100", "show " + G, "click ModNode/EmpennageBtn", "frames 100", "show " + G));
            Assert.DoesNotContain("Exception", output);
            talk = output.IndexOf("GuideView/Dialogue/Text \"Parts");
            int tip = output.IndexOf("GuideView/Info \"Tap t");
            int soft = output.IndexOf("GuideView/HardDialogue/Text \"Parts");
            Assert.True(talk > 0 && tip > talk && soft > tip);
            Assert.Contains("UIRoot/UIRoot2D/Guide/GuideView/TipAni", output.Substring(soft));
        }

        [Fact]
        public void DriversStayLockedUntilStageThreeIsOpenThenOpen()
        {
            using Game game = new Game();
            string locked = game.Run(InCity("click MainView/BottonBtn/PersonBtn", "show TipView"));
            Assert.Contains("TipView/Bg/Text \"Drivers locked\"", locked);
            string prefs = game.Prefs;
            string stage3 = Q("\"_stageId\":3,\"_isUnlock\":false");
            Assert.Contains(stage3, prefs);
            File.WriteAllText(game.SaveFile, prefs.Replace(stage3, Q("\"_stageId\":3,\"_isUnlock\":true")));
            // The unlock is found and saved by the guide's unlock check, and the button no longer
            // shows the tip but goes on to the drivers' view.
            string open = game.Run(InCity("click MainView/BottonBtn/PersonBtn", "frames 30", "show TipView"));
            Assert.DoesNotContain("Drivers locked", open);
            Assert.Contains(Q("\"_function\":1,\"_isLock\":true"), game.Prefs);
        }

        [Fact]
        public void TheTextbookRaceEndsThroughTheGuideStepBackInTheCityWithTheTextbookDone()
        {
            using Game game = new Game();
            string output = game.Run(InCity("click GuideChoose/Info/1/CellBtn", "frames 5", "click GuideChoose/Btn/Btn",
                "frames 700", "show UIRoot/UIRoot2D", "frames 500", "show UIRoot/UIRoot2D"));
            int city = output.LastIndexOf("UIRoot/UIRoot2D\n");
            Assert.Contains("UIRoot/UIRoot2D/RacingView", output.Substring(0, city));
            // Only the guide's NEXTSTAGE step loads the city without a click; the results view,
            // due two seconds after the end, never shows.
            string after = output.Substring(city);
            Assert.Contains("UIRoot/UIRoot2D/MainView/BottonBtn/CompeteBtn", after);
            Assert.DoesNotContain("RacingView", after);
            Assert.DoesNotContain("Settle", output);
            string prefs = game.Prefs;
            // Textbook 100 is no longer unfinished, and guide 2 (pending before the race) is gone.
            Assert.Contains(Q("\"_unfinish\":[]"), prefs);
            Assert.DoesNotContain(Q("\"_guideId\":2"), prefs);
        }
    }
}
