/*
 * Each test runs scripted command lists through one Game and checks the text Run returns: UI
 * paths, quoted labels, and the absence of "Exception". Every script starts with the same opening
 * from InCity, so its own steps begin in the city. Tests that change the save run the game once
 * first, so that game.Prefs holds the text to replace. EditPrefs then rewrites the save file, and
 * a second Run on the same Game starts from the edited state. Ordering checks compare IndexOf
 * positions in the output, and repeated runs on one Game check that a change persists in
 * game.Prefs.
 */
using System.IO;
using Xunit;

namespace Race.Tests
{
    // The main city hub (main view buttons, product strip, resource bar, settings,
    // avatar) and its rewards (sign-in, achievements, the reward pop-up and its garage prompt).
    public class CityTests
    {
        /// <summary>
        /// Path prefix of the resource bar, joined with child paths to build click and show targets
        /// such as Bar + "/Reward/Reward".
        /// </summary>
        const string Bar = "ResourceBar/ResourceBarView";

        /// <summary>
        /// The opening waits 1200 frames, clicks the AuditView confirm button and waits 100 more
        /// frames, and the caller's steps follow it.
        /// </summary>
        static string[] InCity(params string[] then)
        {
            return Game.Then(new[] { "frames 1200", "click AuditView/Bg/SureBtn", "frames 100" }, then);
        }


        /// <summary>
        /// The Contains check comes first because string.Replace silently does nothing when the
        /// text is absent, which would let the test run on an unchanged save. The edited text is
        /// written to game.SaveFile, so it takes effect on the next Run.
        /// </summary>
        static void EditPrefs(Game game, string from, string to)
        {
            string prefs = game.Prefs;
            Assert.Contains(from, prefs);
            File.WriteAllText(game.SaveFile, prefs.Replace(from, to));
        }

        [Fact]
        public void MainViewButtonsOpenTheirViewsOrShowTheLockTip()
        {
            using Game game = new Game();
            string output = game.Run(InCity("click SignInView/Bg/CloseBtn", "frames 5",
                "click MainView/BottonBtn/LicenseBtn", "show TipView",
                "click MainView/BottonBtn/PersonBtn", "show TipView",
                "click MainView/BottonBtn/RankingBtn", "show TipView",
                "click " + Bar + "/Reward/Reward", "frames 20", "click " + Bar + "/RewardDropDown/Achieve", "show TipView",
                "click MainView/BottonBtn/CompeteBtn", "frames 30", "show UIRoot/UIRoot2D"));
            Assert.DoesNotContain("Exception", output);
            int licence = output.IndexOf("TipView/Bg/Text \"Licence locked\"");
            int drivers = output.IndexOf("TipView/Bg/Text \"Drivers locked\"");
            int ladder = output.IndexOf("TipView/Bg/Text \"Ladder locked\"");
            int achievements = output.IndexOf("TipView/Bg/Text \"Achievements locked\"");
            // The four lock tips must appear in click order. IndexOf gives -1 for a missing tip,
            // so licence > 0 and the chain of > comparisons also fail when any tip is absent.
            Assert.True(licence > 0 && drivers > licence && ladder > drivers && achievements > ladder);
            // Searching only from the achievements tip onward ties the LevelView check to the
            // CompeteBtn click that comes after it.
            Assert.Contains("UIRoot/UIRoot2D/LevelView", output.Substring(achievements));
        }

        [Fact]
        public void AHeldCarScrollIsRolledIntoACarAndTheStripOpensTheStore()
        {
            using Game game = new Game();
            game.Run(InCity());
            EditPrefs(game, "\\u0022CAR_SCROLL\\u0022:0", "\\u0022CAR_SCROLL\\u0022:1");
            string output = game.Run(InCity("show GainPropView", "click GainPropView/Bg/SureBtn/Button", "frames 10",
                "show GainPropView/Bg/Awards", "click SignInView/Bg/CloseBtn",
                "click MainView/Product/Mask/ScrollView/ProductItem/ItemIcon", "frames 10", "show UIRoot/UIRoot2D/StoreView"));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("GainPropView/Bg/SureBtn/Button/Text \"领取\"", output);
            Assert.Contains("GainPropView/Bg/Awards/Award_Car(Clone)/CarMount", output);
            Assert.Contains("UIRoot/UIRoot2D/StoreView", output);
            string prefs = game.Prefs;
            Assert.Contains("\\u0022CAR_SCROLL\\u0022:0", prefs);
            Assert.Matches("OwnCars\":\"\\{[^\"]*\\\\u0022[1-9]\\\\u0022:", prefs);
        }

        [Fact]
        public void TheResourceBarShowsTheSaveAndItsAssetButtonOpensTheStore()
        {
            using Game game = new Game();
            game.Run(InCity());
            // A MOD count of 250 cannot come from a fresh save, so seeing "250" on the asset label
            // proves that the bar reads the save.
            EditPrefs(game, "\\u0022MOD\\u0022:0", "\\u0022MOD\\u0022:250");
            string output = game.Run(InCity("click SignInView/Bg/CloseBtn", "show " + Bar,
                "click " + Bar + "/AssetBg/AssetBtn", "frames 10", "show UIRoot/UIRoot2D/StoreView"));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("ResourceBarView/AssetBg/num \"250\"", output);
            Assert.Contains("ResourceBarView/PlayerName \"你\"", output);
            Assert.Contains("ResourceBarView/Bg/BgMain/InfoBG/LvBg/PlayerLv \"LV. 1\"", output);
            Assert.Contains("UIRoot/UIRoot2D/StoreView", output);
        }

        [Fact]
        public void SoundCanBeTurnedOffAndStaysOff()
        {
            using Game game = new Game();
            string output = game.Run(InCity("click SignInView/Bg/CloseBtn", "click " + Bar + "/SetBg/SetBtn", "frames 20",
                "show SetDropDown/Sound", "click " + Bar + "/SetDropDown/Sound/SoundBtn", "frames 5", "show SetDropDown/Sound"));
            Assert.DoesNotContain("Exception", output);
            int off = output.IndexOf("SetDropDown/Sound/Off");
            // Off must appear, and any On line must come before it. If On is absent, IndexOf gives
            // -1, which still passes, so only an On after Off fails.
            Assert.True(output.IndexOf("SetDropDown/Sound/On") < off && off > 0);
            Assert.Contains("\"IsPlaySound\":0", game.Prefs);
            // A second run on the same Game starts from the saved IsPlaySound 0, so the sound row
            // must come up Off without any click.
            output = game.Run(InCity("click SignInView/Bg/CloseBtn", "click " + Bar + "/SetBg/SetBtn", "frames 20", "show SetDropDown/Sound"));
            Assert.Contains("SetDropDown/Sound/Off", output);
            Assert.DoesNotContain("SetDropDown/Sound/On", output);
        }

        [Fact]
        public void AboutAndServiceShowTheirTextsAndTheTelecomChannelOffersMoreGamesAlsoOnAndroid()
        {
            using Game game = new Game();
            // The channel setting decides where the Service view's more-games button leads. With
            // this value the press shows up in the output as the "sdk: more games" line.
            game.Settings["RACE_CHANNEL"] = "2";
            string output = game.Run(InCity("click SignInView/Bg/CloseBtn", "click " + Bar + "/SetBg/SetBtn", "frames 20",
                "click " + Bar + "/SetDropDown/About/AboutBtn", "frames 5", "show AboutAndServiceView",
                "click AboutAndServiceView/Content/CloseBtnBg/CloseBtn", "frames 5",
                "click " + Bar + "/SetDropDown/Service/ServiceBtn", "frames 5", "show ServiceView", "click ServiceView/Content/MoreBtnGg/Btn"));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("AboutAndServiceView/Content/TitleBg/Title \"关于\"", output);
            Assert.Contains("AboutAndServiceView/Content/AboutContent/ScrollView/Content/Text \"About this game, version 0.00.92\"", output);
            Assert.Contains("ServiceView/Content/TitleBg/Title \"客服\"", output);
            Assert.Contains("ServiceView/Content/AboutContent/ScrollView/Content/Text1 \"Service (e)\"", output);
            Assert.Contains("ServiceView/Content/AboutContent/ScrollView/Content/Text2 \"Service hours\"", output);
            Assert.Contains("sdk: more games", output);

            // Settings stay set on this Game, so this run has both the channel and the Android
            // platform. The same button must then produce the JavaCSharpBridge.receiveMsg call
            // instead.
            game.Settings["RACE_PLATFORM"] = "Android";
            output = game.Run(InCity("click SignInView/Bg/CloseBtn", "click " + Bar + "/SetBg/SetBtn", "frames 20",
                "click " + Bar + "/SetDropDown/Service/ServiceBtn", "frames 5", "show ServiceView", "click ServiceView/Content/MoreBtnGg/Btn"));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("ServiceView/Content/TitleBg/Title \"客服\"", output);
            Assert.Contains("JavaCSharpBridge.receiveMsg(4, {\"_dtType\":4})", output);
        }

        [Fact]
        public void AChosenAvatarIsSavedOnConfirm()
        {
            using Game game = new Game();
            game.Run(InCity());
            // The save starts at avatar 3, so choosing Photo1 and confirming writes a different
            // value, 1. Had it started at 1, the final check could not tell a saved choice from no
            // change.
            EditPrefs(game, "\"HeadPoint\":1", "\"HeadPoint\":3");
            string info = Bar + "/Bg/BgMain/InfoBG";
            string output = game.Run(InCity("click SignInView/Bg/CloseBtn", "click " + info + "/PhotoBg/PhotoBtn", "frames 5",
                "click ChooseBg/ScrollView/Content/Photo1", "click ChooseBg/ConfirmBg/Confirm", "frames 5", "show " + info));
            Assert.DoesNotContain("Exception", output);
            // No ChooseBg paths may be left under the info panel, so the chooser must have closed
            // after Confirm.
            Assert.DoesNotContain("InfoBG/ChooseBg/", output);
            Assert.Contains("\"HeadPoint\":1", game.Prefs);

            // A save with no avatar yet (0) starts, and a tap outside the open chooser closes it.
            EditPrefs(game, "\"HeadPoint\":1", "\"HeadPoint\":0");
            output = game.Run(InCity("click SignInView/Bg/CloseBtn", "click " + info + "/PhotoBg/PhotoBtn", "frames 5",
                "touch 10 10", "frames 2", "untouch", "frames 2", "show " + info));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains(info + "/PlayerHead", output);
            Assert.DoesNotContain("InfoBG/ChooseBg/", output);
        }

        [Fact]
        public void DayOneOfTheSignInIsAwardedOnceADay()
        {
            using Game game = new Game();
            // On a fresh save, Day1 gives the 100-gold award pop-up, and the gold label reads 100
            // straight after.
            string output = game.Run(InCity("click SignInView/Bg/Days/Day1/Btn", "frames 10", "show GainPropView", "show " + Bar + "/GoldBg"));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("GainPropView/Bg/Awards/Award(Clone)/TextBg/Text \"x 100\"", output);
            Assert.Contains("GoldBg/num \"100\"", output);
            output = game.Run(InCity("show SignInView", "show " + Bar + "/Reward", "click " + Bar + "/Reward/Reward", "frames 20", "click " + Bar + "/RewardDropDown/Sign",
                "frames 10", "show SignInView/Bg/Days/Day1", "click SignInView/Bg/Days/Day1/Btn", "click SignInView/Bg/Days/Day2/Btn",
                "frames 10", "show " + Bar + "/GoldBg"));
            Assert.DoesNotContain("Exception", output);
            // SignInView must first appear after the reward tip, so the opening "show SignInView"
            // must print nothing. On the same day the view does not open by itself, and only the
            // Sign entry of the reward drop-down brings it back.
            Assert.True(output.IndexOf("UIRoot2D/SignInView") > output.IndexOf("ResourceBarView/Reward/Tip"));
            Assert.Contains("SignInView/Bg/Days/Day1/Received", output);
            // Neither the already-received Day1 nor Day2 on the same day raises an award pop-up.
            // The gold stays 100, and the save counts a single sign-in.
            Assert.DoesNotContain("GainPropView", output);
            Assert.Contains("GoldBg/num \"100\"", output);
            Assert.Contains("\\u0022_signInTimes\\u0022:1", game.Prefs);
        }

        [Fact]
        public void AfterTheSeventhSignInANewDayOpensNoSignIn()
        {
            using Game game = new Game();
            game.Run(InCity());
            // With the count set to 7, a new run must open no sign-in view and show no reward tip.
            EditPrefs(game, "\\u0022_signInTimes\\u0022:0", "\\u0022_signInTimes\\u0022:7");
            string output = game.Run(InCity("show UIRoot/UIRoot2D"));
            Assert.DoesNotContain("Exception", output);
            Assert.DoesNotContain("SignInView", output);
            Assert.DoesNotContain("ResourceBarView/Reward/Tip", output);
        }

        [Fact]
        public void AFinishedAchievementIsClaimedOnce()
        {
            using Game game = new Game();
            game.Run(InCity());
            string prefs = game.Prefs;
            // Achievements open with stage 2; the save marks the function unlocked.
            prefs = prefs.Replace("_function\\u0022:4,\\u0022_isLock\\u0022:false", "_function\\u0022:4,\\u0022_isLock\\u0022:true");
            // Adds KEY_Gold:1000 as one more top-level field by cutting the closing brace off the
            // save and writing it back after the new entry.
            File.WriteAllText(game.SaveFile, prefs.TrimEnd().TrimEnd('}') + ",\"KEY_Gold\":1000}");
            // The script is kept in a variable so the identical steps can be replayed on the
            // updated save to check that a second claim gives nothing.
            string[] claim = InCity("click SignInView/Bg/CloseBtn", "click " + Bar + "/Reward/Reward", "frames 20",
                "click " + Bar + "/RewardDropDown/Achieve", "frames 10", "show AchievementItem/bg",
                "click AchievementItem/bg/Button", "frames 10", "show GainPropView", "frames 150", "show " + Bar + "/GoldBg");
            string output = game.Run(claim);
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("AchievementItem/bg/des \"Achievement 5\"", output);
            Assert.Contains("AchievementItem/bg/Button/Text \"领取\"", output);
            Assert.Contains("GainPropView/Bg/Awards/Award(Clone)/TextBg/Text \"x 100\"", output);
            // The bar ends at 100, the amount of the claimed award, and the save records type 5
            // with state 2.
            Assert.Contains("GoldBg/num \"100\"", output);
            Assert.Contains("\\u0022_type\\u0022:5,\\u0022_state\\u0022:2", game.Prefs);
            output = game.Run(claim);
            Assert.DoesNotContain("Button/Text \"领取\"", output);
            Assert.DoesNotContain("GainPropView", output);
            // On the replay there is no claim label and no pop-up, and the gold is still 100, so
            // nothing was paid twice.
            Assert.Contains("GoldBg/num \"100\"", output);
        }

        [Fact]
        public void AWonCarOffersTheWayToTheGarage()
        {
            using Game game = new Game();
            game.Run(InCity());
            // With six sign-ins done, Day7 is the next to claim, and its award is shown as a car.
            EditPrefs(game, "\\u0022_signInTimes\\u0022:0", "\\u0022_signInTimes\\u0022:6");
            string output = game.Run(InCity("click SignInView/Bg/Days/Day7/Btn", "frames 10", "show GainPropView/Bg/Awards",
                "click GainPropView/Bg/SureBtn/Button", "frames 10", "show ReturnGarageView",
                "click ReturnGarageView/Bg/ConfirmBtn", "frames 30", "show UIRoot/UIRoot2D"));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("GainPropView/Bg/Awards/Award_Car(Clone)/CarMount/CarDisplay_1/CarPos", output);
            int prompt = output.IndexOf("ReturnGarageView/Bg/ConfirmBtn");
            Assert.True(prompt > 0);
            Assert.Contains("UIRoot/UIRoot2D/GarageView", output.Substring(prompt));
            // The GarageView must appear after the prompt's confirm button, and no
            // ReturnGarageView may follow it, so confirming both opens the garage and closes the
            // prompt. The earlier Contains guarantees that GarageView's IndexOf is not -1.
            Assert.DoesNotContain("ReturnGarageView", output.Substring(output.IndexOf("UIRoot/UIRoot2D/GarageView")));
        }
    }
}
