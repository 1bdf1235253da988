using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Race.Tests
{
    // The garage (browse, buy, parts, lottery, tuning) and the drivers.
    public class GarageTests
    {
        // A fresh save: past the audit notice, the guide choice and the sign-in popup, into the garage.
        static readonly string[] FreshToGarage = { "frames 1200", "click AuditView/Bg/SureBtn", "frames 100", "click GuideChoose/Info/2/CellBtn",
            "click GuideChoose/Btn/Btn", "frames 5", "click SignInView/Bg/CloseBtn", "frames 20", "click MainView/CloseUp", "frames 100" };
        /// <summary>
        /// Same route for a later run on the same save: the guide choice is already stored, so its
        /// two clicks are left out.
        /// </summary>
        static readonly string[] AgainToGarage = { "frames 1200", "click AuditView/Bg/SureBtn", "frames 100", "click SignInView/Bg/CloseBtn",
            "frames 20", "click MainView/CloseUp", "frames 100" };


        static void SetProp(Game game, string prop, int value)
        {
            string path = game.SaveFile;
            File.WriteAllText(path, Regex.Replace(File.ReadAllText(path), "\\\\u0022" + prop + "\\\\u0022:\\d+", "\\u0022" + prop + "\\u0022:" + value));
        }

        // Opens every locked function (parts, tuning, drivers, ...) in the save, as play does stage by stage.
        static void OpenAll(Game game) { File.WriteAllText(game.SaveFile, game.Prefs.Replace("_isLock\\u0022:false", "_isLock\\u0022:true")); }

        static string OwnCars(Game game) { return Regex.Match(game.Prefs, "\"OwnCars\":\"([^\"]*)\"").Groups[1].Value; }

        static int LastCarId(Game game) { return int.Parse(Regex.Match(game.Prefs, "_carID\\\\u0022:(\\d+)").Groups[1].Value); }

        [Fact]
        public void TheArrowsBrowseTheCarsAndUseDrivesAnOwnedOne()
        {
            using Game game = new Game();
            // Car 1 comes from the sign-in, car 2 from the ladder, car 3 for gold or money.
            string output = game.Run(Game.Then(FreshToGarage, "click GarageView/Right", "frames 100", "click GarageView/BuyNode/CarGetBtn",
                "show TipView", "click GarageView/Right", "frames 100", "click GarageView/BuyNode/CarGetBtn", "show TipView",
                "click GarageView/Right", "frames 100", "show GarageView"));
            Assert.DoesNotContain("Exception", output);
            // IndexOf gives -1 for a missing text, so the check fails both when a tip is missing
            // and when the two tips come in the wrong order.
            int signIn = output.IndexOf("TipView/Bg/Text \"Sign in to get this car\"");
            Assert.True(signIn > 0 && output.IndexOf("TipView/Bg/Text \"Reach the ladder to get this car\"") > signIn);
            // The last car offers two prices, 3000 gold and ￥6. No Use button may show while only
            // cars that are not owned are browsed.
            Assert.Contains("GarageView/CarList/4/bg/valueBg/Value \"￥6\"", output);
            Assert.Contains("GarageView/BuyNode/BuyBtn/icon/Text \"3000\"", output);
            Assert.Contains("GarageView/BuyNode/RMBBuyBtn/Text \"￥6\"", output);
            Assert.DoesNotContain("GarageView/UseBtn", output);
            SetProp(game, "GOLD", 3000);
            // 3000 gold, exactly the shown price, is enough to buy list entry 3.
            game.Run(Game.Then(AgainToGarage, "click GarageView/CarList/3/bg", "frames 100", "click GarageView/BuyNode/BuyBtn", "frames 20"));
            Assert.Equal(3, LastCarId(game));

            // The Use button is shown before and after the click. The first label must be found,
            // and the in-use label must come after it in the output.
            output = game.Run(Game.Then(AgainToGarage, "click GarageView/CarList/0/bg", "frames 100", "show GarageView/UseBtn",
                "click GarageView/UseBtn", "frames 5", "show GarageView/UseBtn"));
            Assert.DoesNotContain("Exception", output);
            int use = output.IndexOf("GarageView/UseBtn/Text \"使用\"");
            Assert.True(use > 0);
            Assert.Contains("GarageView/UseBtn/Text \"使用中\"", output.Substring(use));
            Assert.Equal(0, LastCarId(game));
        }

        [Fact]
        public void ADragInTheCloseUpTurnsTheCameraWithoutAnError()
        {
            using Game game = new Game();
            // A frames command follows each touch so the game reads the finger at 900 and then at
            // 950, a 50 px drag, before untouch lifts it.
            string output = game.Run(Game.Then(FreshToGarage, "click GarageView/NearBtn", "frames 100", "touch 900 300", "frames 2", "touch 950 300",
                "frames 2", "untouch", "frames 2"));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void BuyingACarWithTooLittleGoldOpensTheStoreAndWithEnoughOwnsAndDrivesIt()
        {
            using Game game = new Game();
            // With the fresh save's gold the purchase must fail with a tip and open the store. Car
            // 3 must not join OwnCars, where an owned car shows as its id key followed by an
            // object.
            string output = game.Run(Game.Then(FreshToGarage, "click GarageView/CarList/3/bg", "frames 60", "click GarageView/BuyNode/BuyBtn", "frames 20", "show"));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("TipView/Bg/Text \"Not enough gold\"", output);
            Assert.Contains("UIRoot/UIRoot2D/StoreView", output);
            Assert.DoesNotContain("\\u00223\\u0022:{", OwnCars(game));

            // 3500 gold minus the 3000 price leaves the 500 that the resource bar must show.
            SetProp(game, "GOLD", 3500);
            output = game.Run(Game.Then(AgainToGarage, "click GarageView/CarList/3/bg", "frames 60", "click GarageView/BuyNode/BuyBtn", "frames 20", "show"));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("UIRoot/UIRoot2D/GainPropView", output);
            Assert.Contains("ResourceBarView/GoldBg/num \"500\"", output);
            Assert.Contains("\\u00223\\u0022:{", OwnCars(game));
            Assert.Equal(3, LastCarId(game));
        }

        [Fact]
        public void ADriverIsBoughtWithGoldChosenAndLevelledUpToTheLicenceCap()
        {
            using Game game = new Game();
            game.Run(FreshToGarage);
            OpenAll(game);
            // The second run goes from the city straight to the drivers' button. It buys the first
            // driver with gold and presses level-up three times. The checks then expect level 3 of
            // 20, the cap tip at LV.3 and all 5500 gold spent.
            SetProp(game, "GOLD", 5500);
            const string info = "PersonView/Content/PersonViewBg/PersonInfo/PersonInfo/";
            string output = game.Run("frames 1200", "click AuditView/Bg/SureBtn", "frames 100", "click SignInView/Bg/CloseBtn", "frames 20",
                "click MainView/BottonBtn/PersonBtn", "frames 100", "click PersonView/Content/PersonViewBg/PerImg1/PerImg1", "frames 20",
                "click " + info + "TwoBuy/GoldBg/GoldBtn", "frames 20", "click " + info + "UpGradeBg/UpGrade", "frames 20",
                "click " + info + "UpGradeBg/UpGrade", "frames 20", "click " + info + "UpGradeBg/UpGrade", "frames 20", "show");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains(info + "ChooseBg/Choose/Text \"已选择\"", output);
            Assert.Contains(info + "About/Level/CurrentLv \"<color=#FDEA4AFF>3</color>/20\"", output);
            Assert.Contains("UpGradeByDriLicense/Tip/TipContent \"当前等级上限为LV.3", output);
            Assert.Contains("ResourceBarView/GoldBg/num \"0\"", output);
            Assert.Contains("_curRoleId\\u0022:1,", game.Prefs);
            Assert.Contains("_roleId\\u0022:1,\\u0022_roleLevel\\u0022:3,\\u0022_isUnLock\\u0022:true", game.Prefs);
        }

        /// <summary>
        /// Returns the nth integer printed for CarInfo/infoNode/&lt;field&gt;/Value, in print
        /// order, so 0 is the first show and 1 the second. Negative values are allowed; m[nth]
        /// throws if fewer shows printed the field.
        /// </summary>
        static int Shown(string output, string field, int nth)
        {
            MatchCollection m = Regex.Matches(output, "CarInfo/infoNode/" + field + "/Value \"(-?\\d+)\"");
            return int.Parse(m[nth].Groups[1].Value);
        }

        [Fact]
        public void AWonPartIsFittedRaisingTheFiguresAndResetTakesItOff()
        {
            using Game game = new Game();
            game.Run(FreshToGarage);
            OpenAll(game);
            string path = game.SaveFile;
            // Gives the save an empennage part with id 1, which the test then fits.
            File.WriteAllText(path, File.ReadAllText(path).Replace("\\u0022EMPENNAGE\\u0022:[]", "\\u0022EMPENNAGE\\u0022:[1]"));
            // infoNode is shown before and after fitting, so Shown index 0 holds the stock figures
            // and index 1 the fitted ones.
            string output = game.Run(Game.Then(AgainToGarage, "click GarageView/NearBtn", "frames 50", "click GarageView/ModBtn", "frames 100",
                "click ModNode/EmpennageBtn", "frames 5", "show CarInfo/infoNode", "click Content/ModItem", "click Content/ModItem/UseBtn", "frames 5",
                "show CarInfo/infoNode"));
            Assert.DoesNotContain("Exception", output);
            Assert.True(Shown(output, "MaxSpeed", 1) > Shown(output, "MaxSpeed", 0));
            Assert.True(Shown(output, "Acc", 1) > Shown(output, "Acc", 0));
            Assert.Contains("_carEmpennage\\u0022:1", OwnCars(game));
            // The LastCar entry must carry the part too. [^"] keeps the match inside the LastCar
            // string.
            Assert.Matches("LastCar\":\"[^\"]*_carEmpennage\\\\u0022:1,", game.Prefs);

            output = game.Run(Game.Then(AgainToGarage, "click GarageView/NearBtn", "frames 50", "click GarageView/ModBtn", "frames 100",
                "click ModNode/EmpennageBtn", "frames 5", "show CarInfo/infoNode", "click ViewNode/ModNode/resetBtn", "frames 5", "show CarInfo/infoNode"));
            Assert.DoesNotContain("Exception", output);
            Assert.True(Shown(output, "MaxSpeed", 1) < Shown(output, "MaxSpeed", 0));
            Assert.Contains("_carEmpennage\\u0022:0", OwnCars(game));
        }

        [Fact]
        public void TheLotteryBoxSellsATicketForModPointsOrSendsToTheStoreAndASwipeShowsThePart()
        {
            using Game game = new Game();
            // Both runs share this route into the lottery box of the empennage tab. It ends by
            // pressing the box's buy button and showing everything.
            string[] toBox = { "click GarageView/NearBtn", "frames 50", "click GarageView/ModBtn", "frames 100", "click ModNode/EmpennageBtn", "frames 5",
                "click ViewNode/ModNode/LotteryBtn", "frames 20", "show OpenBoxView", "click OpenBoxView/BG/BuyBtn", "frames 10", "show" };
            game.Run(FreshToGarage);
            OpenAll(game);
            // With no mod points, the 100-point ticket can't be paid and the store opens, while
            // the pool line shows a count of 12.
            string output = game.Run(Game.Then(AgainToGarage, toBox));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("OpenBoxView/BG/BuyBtn/Icon/Text \"x100\"", output);
            Assert.Contains("OpenBoxView/BG/RewardPool/Lotteryinfo \"未获得改装件x12\"", output);
            Assert.Contains("UIRoot/UIRoot2D/StoreView", output);

            // 250 mod points buy one ticket and leave 150. The ticket shows x1 and the next price
            // x200. A press at 400,200 dragged down to 400,300 and released is the swipe that
            // opens the box. The saved ticket count then returns to 0 and the pool count drops to
            // 11.
            SetProp(game, "MOD", 250);
            output = game.Run(Game.Then(AgainToGarage, Game.Then(toBox, "touch 400 200", "down OpenBoxView/BG/RawImage/lotteryBtn", "frames 2",
                "touch 400 300", "frames 2", "untouch", "frames 100", "show OpenBoxView/BG/RewardPool", "show OpenBoxView/BG/Box")));
            Assert.DoesNotContain("Exception", output);
            Assert.DoesNotContain("UIRoot/UIRoot2D/StoreView", output);
            Assert.Contains("OpenBoxView/BG/Icon/Text \"x1\"", output);
            Assert.Contains("OpenBoxView/BG/BuyBtn/Icon/Text \"x200\"", output);
            Assert.Contains("OpenBoxView/BG/RawImage/lotteryBtn", output);
            Assert.Contains("ResourceBarView/AssetBg/num \"150\"", output);
            Assert.Contains("OpenBoxView/BG/RewardPool/Lotteryinfo \"未获得改装件x11\"", output);
            Assert.Contains("EXTRACT_SCROLL\\u0022:0,", game.Prefs);
            Assert.Contains("BoxPos/Reward/reward", output);
            Assert.Contains("Effect_Item_Chest/ParticleSystem6", output);
            Assert.Contains("Object017/ParticleSystem7", output);
        }

        // A press on the box from a pointer that is no touch (the desktop player's mouse) arms the swipe
        // with no touch present: the box view reads no touch that is not there.
        [Fact]
        public void APressOnTheLotteryBoxWithoutATouchKeepsTheViewRunning()
        {
            using Game game = new Game();
            game.Run(FreshToGarage);
            OpenAll(game);
            // A ticket is saved so the box accepts the press, and down is sent with no touch
            // before it.
            SetProp(game, "EXTRACT_SCROLL", 1);
            string output = game.Run(Game.Then(AgainToGarage, "click GarageView/NearBtn", "frames 50", "click GarageView/ModBtn", "frames 100",
                "click ModNode/EmpennageBtn", "frames 5", "click ViewNode/ModNode/LotteryBtn", "frames 20", "down OpenBoxView/BG/RawImage/lotteryBtn", "frames 10"));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TurningTheTuningDialTradesAccelerationForTopSpeedAndTheNitroSliderStrengthForTime175GoldEach()
        {
            using Game game = new Game();
            // Both functions are locked on the fresh save. The parts tip must print before the
            // tuning tip, in click order.
            string locked = game.Run(Game.Then(FreshToGarage, "click GarageView/NearBtn", "frames 50", "click GarageView/ModBtn", "show TipView",
                "click GarageView/DebugBtn", "show TipView"));
            int parts = locked.IndexOf("TipView/Bg/Text \"Parts locked\"");
            Assert.True(parts > 0 && locked.IndexOf("TipView/Bg/Text \"Tuning locked\"") > parts);
            OpenAll(game);
            // 375 gold pays for two confirms at 175 each: 375 − 175 = 200 after the dial, then 200
            // − 175 = 25 after the nitro slider.
            SetProp(game, "GOLD", 375);
            string needle = "DebugView/bg/watch/needle/needle/Button", nos = "DebugView/bg/nos/Index/Button";
            // The needle is pressed at 540,360 and moved 100 px right and 100 px down. The nitro
            // handle goes from 640,360 to 1150,360, which is 510 px.
            string output = game.Run(Game.Then(AgainToGarage, "click GarageView/NearBtn", "frames 50", "click GarageView/DebugBtn", "frames 10",
                "show DebugView/bg/maxSpeed", "touch 540 360", "down " + needle, "frames 2", "touch 640 460", "frames 2", "untouch", "up " + needle,
                "frames 2", "show DebugView/bg", "click DebugView/bg/debugBtn", "frames 5", "show ResourceBarView/GoldBg",
                "click DebugView/bg/nosBtn", "touch 640 360", "down " + nos, "touch 1150 360", "frames 2", "untouch", "up " + nos,
                "show DebugView/bg/nosd", "click DebugView/bg/debugBtn", "frames 5", "show ResourceBarView/GoldBg"));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("maxSpeed/value \"180\"", output);
            Assert.Contains("maxSpeed/value \"184\"", output);
            Assert.Contains("acc/value \"19.6\"", output);
            Assert.Contains("GoldBg/num \"200\"", output);
            Assert.Contains("_speedDebug\\u0022:0.02142", game.Prefs);
            // The nitro slider dragged 510 px right: step 68 of 69, strength down by 68 × 0.05/69.
            Assert.Contains("nosd/value \"47536\"", output);
            Assert.Contains("GoldBg/num \"25\"", output);
            Assert.Contains("_nosDebug\\u0022:-0.04927", game.Prefs);
        }

        [Fact]
        public void TheNitroSliderOutlivesAFrameWithNoFingerBeforeItsPointerUp()
        {
            using Game game = new Game();
            game.Run(FreshToGarage);
            OpenAll(game);
            string nos = "DebugView/bg/nos/Index/Button";
            // Unlike the tuning test, two frames pass between untouch and up. The slider must
            // still end at that test's 47536.
            string output = game.Run(Game.Then(AgainToGarage, "click GarageView/NearBtn", "frames 50", "click GarageView/DebugBtn", "frames 10",
                "click DebugView/bg/nosBtn", "touch 640 360", "down " + nos, "touch 1150 360", "frames 2", "untouch", "frames 2", "up " + nos,
                "show DebugView/bg/nosd"));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("nosd/value \"47536\"", output);
        }

        [Fact]
        public void AnotherSkinIsBoughtWithModPointsAndFitted()
        {
            using Game game = new Game();
            game.Run(FreshToGarage);
            OpenAll(game);
            // 150 mod points minus the 100 price of the second skin leaves 50, and the owned car's
            // shell becomes 1.
            SetProp(game, "MOD", 150);
            string output = game.Run(Game.Then(AgainToGarage, "click GarageView/NearBtn", "frames 50", "click GarageView/ModBtn", "frames 100",
                "click ModNode/SkinBtn", "frames 5", "click Content/SkinItem#2", "frames 5", "show SkinNode", "click Content/SkinItem/BuyBtn", "frames 5",
                "show ResourceBarView/AssetBg"));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("SkinItem/ValueBg/value \"x100\"", output);
            Assert.Contains("AssetBg/num \"50\"", output);
            Assert.Contains("_carShell\\u0022:1", OwnCars(game));
        }

        [Fact]
        public void AnOwnedSkinAndWheelPutBackOnTheDrivenCarStayOnTheNextVisit()
        {
            using Game game = new Game();
            game.Run(FreshToGarage);
            OpenAll(game);
            SetProp(game, "MOD", 200);
            // 200 mod points buy the second skin and the second wheel at 100 each, leaving 0. The
            // first skin and wheel are then put back with Use.
            string output = game.Run(Game.Then(AgainToGarage, "click GarageView/NearBtn", "frames 50", "click GarageView/ModBtn", "frames 100",
                "click ModNode/SkinBtn", "frames 5", "click Content/SkinItem#2", "frames 5", "click Content/SkinItem/BuyBtn", "frames 5",
                "click ModNode/WheelBtn", "frames 5", "click Content/WheelItem#2", "frames 5", "click Content/WheelItem/BuyBtn", "frames 5",
                "click ModNode/SkinBtn", "frames 5", "click Content/SkinItem#1", "frames 5", "click Content/SkinItem/UseBtn", "frames 5",
                "click ModNode/WheelBtn", "frames 5", "click Content/WheelItem#1", "frames 5", "click Content/WheelItem/UseBtn", "frames 5",
                "show CarInfo/infoNode"));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("MOD\\u0022:0,", game.Prefs);
            Assert.Contains("_carShell\\u0022:0,\\u0022_carWheel\\u0022:0,", OwnCars(game));
            // The next run's top speed must equal the first run's figure after refitting, so the
            // refit survives a reload.
            string next = game.Run(Game.Then(AgainToGarage, "show CarInfo/infoNode"));
            Assert.Equal(Shown(output, "MaxSpeed", 0), Shown(next, "MaxSpeed", 0));
        }
    }
}
