// The store and payments: packs and cards are paid through the
// platform's pay SDK, whose desktop stand-in answers "unpaid" and grants nothing; the paid path is
// checked with the game in the test process, where the test sets the stand-in bridge to "paid".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Race;
using Race.Platform;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Race.Tests
{
    public class StoreTests
    {
        /// <summary>
        /// Start advances 1200 frames so the opening views are up before the first click; the other
        /// three commands each press one button by its object path.
        /// </summary>
        const string Start = "frames 1200";
        const string CloseAudit = "click AuditView/Bg/SureBtn";
        const string CloseSignIn = "click SignInView/Bg/CloseBtn";
        const string OpenStore = "click ResourceBarView/GoldBg/GoldBtn";

        /// <summary>
        /// The player closes the audit and sign-in views first, so the Escape key below reaches the
        /// main view with no popup open.
        /// </summary>
        [Fact]
        public void TheBackKeyOnAndroidAsksTheBridgeToQuit()
        {
            using Game game = new Game();
            // The platform setting has to be in place before Run; the check below then expects
            // Escape to come out as a receiveMsg call carrying type 1.
            game.Settings["RACE_PLATFORM"] = "Android";
            string output = game.Run(Start, CloseAudit, "frames 100", CloseSignIn, "frames 20", "key Escape", "frames 2");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("JavaCSharpBridge.receiveMsg(1, {\"_dtType\":1})", output);
        }

        [Fact]
        public void PackBoughtFromTheStoreReachesTheSdkAndUnpaidGrantsNothing()
        {
            using Game game = new Game();
            // Opens the store, buys the 12-yuan gold pack and then the first card, and finally
            // prints the gold bar and that card so their texts can be checked.
            string output = game.Run(Start, CloseAudit, "frames 100", CloseSignIn, "frames 20", OpenStore, "frames 20",
                "show StoreView/Store/Top/Glod2", "click Store/Top/Glod2/Button", "frames 20",
                "click Store/Bottom/Card0/BuyBtn", "frames 20", "show ResourceBarView/GoldBg", "show StoreView/Store/Bottom/Card0");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("Glod2/BtnBg/Button/Price \"￥12.00\"", output);
            Assert.Contains("Glod2/Num \"<color=#F69F04>金币 </color>x1300\"", output);
            // Both purchases must reach the SDK as pay calls: item 9 for the pack and item 14 for
            // the week card.
            Assert.Contains("sdk: pay {\"_orderId\":", output);
            Assert.Contains("\"_id\":9,\"_price\":12.0,\"_name\":\"Gold 3\"", output);
            Assert.Contains("\"_id\":14,\"_price\":6.0,\"_name\":\"Week card\"", output);
            // The desktop bridge answers unpaid, so gold stays at 0 and the card still shows its
            // price rather than a claim button.
            Assert.Contains("GoldBg/num \"0\"", output);
            Assert.Contains("Card0/BuyBtn/Money/Num \"￥6.00\"", output);
            Assert.DoesNotContain("Card0/ReceiveBtn", output);
            Assert.DoesNotContain("GainPropView", output);
            string prefs = game.Prefs;
            Assert.DoesNotContain("\\u0022_isBuy\\u0022:true", prefs);
        }

        [Fact]
        public void WhereTheServerSaysToOrderAPackIsOrderedThereAndTheSdkGetsItsOrderId()
        {
            using Game game = new Game();
            using ServerTests.Server server = new ServerTests.Server(game);
            // The server's channel answer names the desktop channel (0) as one that orders first.
            server.Stop();
            // The state file is written while the server is stopped, so the restarted server loads
            // this channel answer.
            File.WriteAllText(server.StatePath, "{\"channel\":{\"isOrder\":\"0\"}}");
            server.Start();
            string output = game.Run(Start, CloseAudit, "frames 100", CloseSignIn, "frames 20", OpenStore, "frames 20",
                "click Store/Top/Glod2/Button", "frames 1000", "show ResourceBarView/GoldBg");
            // The order id the SDK receives must be the one from the first order the server
            // recorded.
            Assert.Contains("sdk: pay {\"_orderId\":\"" + (string)server.State()["orders"][0]["orderId"] + "\"", output);
            Assert.Contains("GoldBg/num \"0\"", output);
        }

        [Fact]
        public void LosingStageOneOffersACarWhoseBuyButtonReachesTheSdkAndUnpaidGrantsNothing()
        {
            using Game game = new Game();
            // Steering into the side for 20 s leaves the player last in stage 1 (top 3 needed).
            string output = game.Run(Start, CloseAudit, "frames 100", CloseSignIn, "frames 20", "click CompeteBtn", "frames 100",
                "click LevelView/Bg/GoBtn", "frames 600", "down RacingView/LeftButton", "frames 1000", "up RacingView/LeftButton",
                "frames 2500", "show RaceSettle/Top", "show CarProductView", "click CarProductView/Bg/PayInfo/BuyBtn/Button", "frames 20",
                "show GainPropView");
            Assert.DoesNotContain("Exception", output);
            // NoPass under the player's result confirms that stage 1 was lost before the car offer
            // is checked.
            Assert.Contains("RaceSettle/Top/PlayerResult/NoPass", output);
            Assert.Contains("CarProductView/Bg/PayInfo/BuyBtn/Button/Text \"￥6\"", output);
            Assert.Contains("\"_id\":5,\"_price\":6.0,\"_name\":\"Car 7\"", output);
            Assert.DoesNotContain("UIRoot2D/GainPropView", output);
            string prefs = game.Prefs;
            // The offer names car index 1, but the saved prefs still hold only car 0 with every
            // part at 0, so the unpaid buy granted no car.
            Assert.Contains("\\u0022_showCarIdx\\u0022:1", prefs);
            Assert.Contains("\\u0022CAR_BJD\\u0022:0", prefs);
            Assert.Contains("\"OwnCars\":\"{\\u00220\\u0022:{\\u0022_carShell\\u0022:0,\\u0022_carWheel\\u0022:0,\\u0022_carSpoiler\\u0022:0,"
                + "\\u0022_carEmpennage\\u0022:0,\\u0022_carAirport\\u0022:0,\\u0022_carAirModel\\u0022:0}}\"", prefs);
        }
    }

    /// <summary>
    /// xUnit does not run this collection in parallel with any other, so the static game state used
    /// below has no concurrent user.
    /// </summary>
    [CollectionDefinition("InProcessGame", DisableParallelization = true)]
    public class InProcessGameCollection { }

    // The one game this test process may run (the game's singletons are static).
    [Collection("InProcessGame")]
    public class StorePaidTests
    {
        [Fact]
        public void PaidPackIsGrantedOnceAndACardIsClaimedOnceADayUntilItRunsOut()
        {
            // A fresh directory per run and a local server address keep this run from reading
            // saves or answers left by other runs.
            string dir = Path.Combine(Path.GetTempPath(), "race-store-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("RACE_DATA_DIR", dir);
            Environment.SetEnvironmentVariable("RACE_SERVER_URL", "http://127.0.0.1:9");
            // Reload makes PlayerPrefs read from the directory just set rather than from the
            // previous one.
            PlayerPrefs.Reload();
            List<Exception> errors = new List<Exception>();
            // Engine exceptions are collected here instead of printed, and the list must be empty
            // at the end.
            Engine.OnException = errors.Add;
            try
            {
                // Adding the Launcher component starts the game inside this process; Frames then
                // drives it.
                new GameObject("Launcher").AddComponent<Launcher>();
                Frames(1200);
                Press("AuditView/Bg/SureBtn");
                Frames(100);
                Press("SignInView/Bg/CloseBtn");
                Frames(20);
                Press("ResourceBarView/GoldBg/GoldBtn");
                Frames(20);
                // props is the live property map, so each later check reads the current counts
                // without fetching the map again.
                Dictionary<UserConstant.PropType, int> props = Singleton<EntityManager>.Instance._userEntity._propMap;
                int gold = props[UserConstant.PropType.GOLD];
                Assert.Equal(0, gold);
                int mod = props[UserConstant.PropType.MOD];

                // Paid: the 1300 gold pack is granted once, shown in the reward popup and saved.
                ((DesktopSDKBridge)Singleton<PlatformManager>.Instance._sdkBridge)._payResult = 1;
                Press("Store/Top/Glod2/Button");
                Frames(20);
                Assert.Equal(gold + 1300, props[UserConstant.PropType.GOLD]);
                // The gold bar formats with a thousands separator: 1300 shows as 1,300.
                Assert.Equal("1,300", TextAt("ResourceBarView/GoldBg/num"));
                Assert.Equal("x 1300", TextAt("TextBg/Text"));
                Assert.Contains("\"GOLD\":" + (gold + 1300), SavedProps());
                Press("GainPropView/Bg/SureBtn/Button");
                Frames(20);

                // Week card: 300 gold and 100 mod points at once, then 50 and 20 a day for 3 days.
                Press("Store/Bottom/Card0/BuyBtn");
                Frames(20);
                // gold still holds the 0 read before the pack, so both grants are added now: 0 +
                // 1300 + 300 = 1600.
                gold += 1300 + 300;
                mod += 100;
                Assert.Equal(gold, props[UserConstant.PropType.GOLD]);
                Assert.Equal(mod, props[UserConstant.PropType.MOD]);
                // While the card is active its buy button is hidden, and a claim button with the
                // days left takes its place.
                Assert.Null(Find("StoreView/Store/Bottom/Card0/BuyBtn"));
                Assert.Equal("剩余3天", TextAt("StoreView/Store/Bottom/Card0/Days"));
                Assert.Equal("领取", TextAt("Card0/ReceiveBtn/Receive/Content"));
                Press("GainPropView/Bg/SureBtn/Button");
                // Each of the three days adds 50 gold and 20 mod points, so gold ends at 1600 +
                // 150 = 1750.
                for (int day = 1; day <= 3; day++)
                {
                    Press("Store/Bottom/Card0/ReceiveBtn");
                    Frames(20);
                    gold += 50;
                    mod += 20;
                    Assert.Equal(gold, props[UserConstant.PropType.GOLD]);
                    Assert.Equal(mod, props[UserConstant.PropType.MOD]);
                    Press("GainPropView/Bg/SureBtn/Button");
                    // The same-day check and the move to the next day are done only for days 1 and
                    // 2; after the third claim the card has run out.
                    if (day < 3)
                    {
                        Assert.Equal("已领取", TextAt("Card0/ReceiveBtn/Receive/Content"));
                        Assert.Equal("剩余" + (3 - day) + "天", TextAt("StoreView/Store/Bottom/Card0/Days"));
                        // A second claim the same day grants nothing.
                        Press("Store/Bottom/Card0/ReceiveBtn");
                        Frames(20);
                        Assert.Equal(gold, props[UserConstant.PropType.GOLD]);
                        // The next day: the claim date the card code compares with today moves back one day,
                        // and the player opens the store again.
                        Singleton<EntityManager>.Instance._payEntity._weekCardEntity._lastReceiveDay = DateTimeUtil.getTodayNum() - 1;
                        // Closing and reopening the store rebuilds the card view, which then shows
                        // the claim button again.
                        Press("StoreView/Store/CloseBtnBg/CloseBtn");
                        Frames(20);
                        Press("ResourceBarView/GoldBg/GoldBtn");
                        Frames(20);
                        Assert.Equal("领取", TextAt("Card0/ReceiveBtn/Receive/Content"));
                    }
                }
                // Run out: the card can be bought again and no longer claimed.
                Assert.NotNull(Find("StoreView/Store/Bottom/Card0/BuyBtn"));
                Assert.Null(Find("StoreView/Store/Bottom/Card0/ReceiveBtn"));
                Assert.Equal("剩余0天", TextAt("StoreView/Store/Bottom/Card0/Days"));
                Assert.Contains("\"GOLD\":" + gold, SavedProps());

                // Month card: its 900 gold at once are saved too, like the week card's.
                Press("GainPropView/Bg/SureBtn/Button");
                Press("Store/Bottom/Card1/BuyBtn");
                Frames(20);
                // The month card adds 900 at once: 1750 + 900 = 2650.
                gold += 900;
                Assert.Equal(gold, props[UserConstant.PropType.GOLD]);
                Assert.Equal("剩余7天", TextAt("StoreView/Store/Bottom/Card1/Days"));
                Assert.Contains("\"GOLD\":" + gold, SavedProps());
                Assert.Empty(errors);
            }
            finally
            {
                // The handler is reset to one that prints to the console, even when an assertion
                // has failed.
                Engine.OnException = ex => Console.WriteLine("Exception: " + ex);
            }
        }

        static void Frames(int n)
        {
            // Each step advances 0.02 s of game time, so 1200 frames are 24 s.
            for (int i = 0; i < n; i++) Engine.Step(0.02f);
        }

        static string SavedProps()
        {
            return PlayerPrefs.GetString("PropMap");
        }

        // An active object whose path ends with the given one.
        static GameObject Find(string path)
        {
            // The leading "/" makes only whole names match, so "Card0" does not match an object
            // named "XCard0"; when several active objects match, the first in AllObjects order is
            // used, and null means none matched.
            return Engine.AllObjects().FirstOrDefault(o => o.activeInHierarchy && ("/" + PathOf(o.transform)).EndsWith("/" + path));
        }

        /// <summary>
        /// Builds the path from the root down to this object, separated by "/", with no leading
        /// slash.
        /// </summary>
        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        static void Press(string path)
        {
            GameObject go = Find(path);
            Assert.True(go != null, "no active object at " + path);
            // The object must carry a Button, and Press fires that button's click.
            go.GetComponent<Button>().Press();
        }

        static string TextAt(string path)
        {
            GameObject go = Find(path);
            Assert.True(go != null, "no active object at " + path);
            // The object must carry a Text component; its current string is returned as displayed.
            return go.GetComponent<Text>().text;
        }
    }
}
