/*
 * Drives the game through scripted command lists (waits in frames, clicks, typed text, key presses
 * and "show" dumps of the view tree) with Game.Run, and checks the dumped text, the save prefs and
 * the JSON state file of a separate game server process. Each test that needs the server builds
 * one Server, which picks a port, points game.ServerUrl at it and blocks until the process reports
 * it is listening. Save states are built in layers: LadderSave edits the prefs after a first city
 * visit, Archived picks a nickname on the ladder, and RankedInEndedSeason or WithFiveRivals play
 * or rewrite further. Server state is only rewritten while the process is stopped; it is then
 * started again on the same port.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Xunit;

namespace Race.Tests
{
    // The online ladder and the server's mail and notices, played against
    // the game-server stand-in (stubs/GameServer) on a free loopback port; without a server the
    // views show the game's no-network tip.
    public class ServerTests
    {
        /// <summary>
        /// Path prefix of the resource bar, used with "show" to read the gold count.
        /// </summary>
        const string Bar = "ResourceBar/ResourceBarView";
        /// <summary>
        /// Root of the ladder hub view; most hub assertions build their paths from it.
        /// </summary>
        const string Hub = "ManyPeopleRankView/ManyPeopleRankBg";
        /// <summary>
        /// Frame count placed after steps that ask the server, so the next step or dump sees the
        /// view after the server has answered.
        /// </summary>
        const string Wait = "frames 1000";
        // Matching answered and the race scene loaded (3 s after the answer); the race itself is not run.
        const string Race = "frames 260";

        // A started game server stand-in with its state file in the game's save folder.
        internal sealed class Server : IDisposable
        {
            /// <summary>
            /// Loopback base address without a trailing slash; the server's first output line must
            /// echo it with "/" appended.
            /// </summary>
            public readonly string Url;
            /// <summary>
            /// Tests read this file with State() and rewrite it while the server is stopped to set
            /// up scores, rivals or season ends.
            /// </summary>
            public readonly string StatePath;
            /// <summary>
            /// Kept so Start can relaunch on the same port after Stop, which keeps the game's
            /// ServerUrl valid across restarts.
            /// </summary>
            readonly int _port;
            /// <summary>
            /// Null while stopped; Stop checks it, so a second Stop or Dispose after Stop does
            /// nothing.
            /// </summary>
            Process _process;

            /// <summary>
            /// The port must be known before Url is built, and game.ServerUrl is set before any
            /// game.Run, so the game uses this server from its first step.
            /// </summary>
            public Server(Game game)
            {
                // Binding to port 0 lets the system choose a free loopback port; the listener is
                // stopped at once so the server process can bind that port.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                _port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + _port;
                // Creates the save folder so the state file's folder exists before the server is
                // started.
                Directory.CreateDirectory(game.SaveDir);
                StatePath = Path.Combine(game.SaveDir, "server-state.json");
                game.ServerUrl = Url;
                Start();
            }

            public void Start()
            {
                // Runs the server DLL under dotnet with its path in quotes and the port as the
                // argument; both output streams are redirected so the first line can be read.
                ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Dll() + "\" " + _port) { RedirectStandardOutput = true, RedirectStandardError = true };
                // The state path reaches the server through this environment variable.
                psi.Environment["RACE_SERVER_STATE"] = StatePath;
                _process = Process.Start(psi);
                string line = _process.StandardOutput.ReadLine();
                Assert.Equal("listening on " + Url + "/", line);
                // The rest of both streams is drained in the background so the child never stalls
                // on a full pipe; the returned tasks are not awaited.
                _process.StandardError.ReadToEndAsync();
                _process.StandardOutput.ReadToEndAsync();
            }

            public void Stop()
            {
                if (_process == null) return;
                // Kill and then WaitForExit, so the process is gone before the test reads or
                // rewrites the state file.
                _process.Kill();
                _process.WaitForExit();
                _process.Dispose();
                _process = null;
            }

            /// <summary>
            /// Parses the file fresh on each call; changes to the returned node only take effect
            /// once written back with File.WriteAllText.
            /// </summary>
            public JsonNode State() { return JsonNode.Parse(File.ReadAllText(StatePath)); }

            // Ends the running season: its end is moved into the past and the server restarted.
            public void EndSeason()
            {
                // The server is stopped first, so the file is not rewritten under a running
                // process.
                Stop();
                JsonNode state = State();
                // The end is set to one minute before the local time now, in the sortable "s"
                // format (yyyy-MM-ddTHH:mm:ss).
                state["season"]["end"] = DateTime.Now.AddMinutes(-1).ToString("s");
                File.WriteAllText(StatePath, state.ToJsonString());
                Start();
            }

            public void Dispose() { Stop(); }

            /// <summary>
            /// Finds the server build relative to the test assembly's directory under two output
            /// layouts and returns the first existing file as a full path.
            /// </summary>
            static string Dll()
            {
                string dir = AppContext.BaseDirectory;
                // The first candidate takes the configuration folder from the test directory's own
                // name; the second takes it from the parent's name, because in the default layout
                // the last folder is the target framework.
                string[] candidates =
                {
                    // --artifacts-path layout: bin/Race.Tests/<config>/ beside bin/GameServer/<config>/
                    Path.Combine(dir, "..", "..", "GameServer", new DirectoryInfo(dir).Name, "GameServer.dll"),
                    // default layout: tests/Race.Tests/bin/<Config>/net10.0/
                    Path.Combine(dir, "..", "..", "..", "..", "..", "stubs", "GameServer", "bin", new DirectoryInfo(dir).Parent.Name, "net10.0", "GameServer.dll"),
                };
                // Path.GetFullPath collapses the ".." segments of the chosen candidate.
                foreach (string c in candidates) if (File.Exists(c)) return Path.GetFullPath(c);
                // Neither layout holds the DLL, so the constructor fails before any game step,
                // naming the first candidate path.
                throw new FileNotFoundException("GameServer.dll not built", candidates[0]);
            }
        }

        /// <summary>
        /// Prefix that waits 1200 frames, confirms the audit notice and closes the sign-in view,
        /// then appends the caller's commands through Game.Then.
        /// </summary>
        static string[] InCity(params string[] then)
        {
            return Game.Then(new[] { "frames 1200", "click AuditView/Bg/SureBtn", "frames 100", "click SignInView/Bg/CloseBtn" }, then);
        }

        /// <summary>
        /// Adds the ranking button click and a server wait after the city prefix; the open steps
        /// sit inside InCity so the city prefix runs first.
        /// </summary>
        static string[] InHub(params string[] then)
        {
            string[] open = { "click MainView/BottonBtn/RankingBtn", Wait };
            return InCity(Game.Then(open, then));
        }


        /// <summary>
        /// Reads the prefs, replaces every occurrence of the text and writes the result to the save
        /// file; the Contains check makes the test fail when the expected text is absent instead of
        /// silently leaving the save unchanged.
        /// </summary>
        static void EditPrefs(Game game, string from, string to)
        {
            string prefs = game.Prefs;
            Assert.Contains(from, prefs);
            File.WriteAllText(game.SaveFile, prefs.Replace(from, to));
        }

        /// <summary>
        /// Returns the top-level value for the key as a string, or null when the key is absent.
        /// </summary>
        static string Pref(Game game, string key) { return JsonNode.Parse(game.Prefs)[key]?.ToString(); }

        static string Q(string s) { return s.Replace("\"", "\\u0022"); }

        // A save that has reached the ladder: the city was entered once, the tutorial type chosen
        // and its guides done, the ladder function unlocked and the first driver unlocked (as the
        // role guide does).
        static void LadderSave(Game game)
        {
            // One run into the city creates the save file that the edits below rewrite.
            game.Run(InCity());
            // Each text edit asserts its before-text, so the setup fails if the first run wrote
            // other values.
            EditPrefs(game, Q("\"_function\":3,\"_isLock\":false"), Q("\"_function\":3,\"_isLock\":true"));
            EditPrefs(game, Q("\"_guideType\":0"), Q("\"_guideType\":2"));
            EditPrefs(game, Q("\"_roleId\":0,\"_roleLevel\":1,\"_isUnLock\":false"), Q("\"_roleId\":0,\"_roleLevel\":1,\"_isUnLock\":true"));
            // The tutorial's guides are done by then (the mail pop-up waits for that).
            JsonNode prefs = JsonNode.Parse(game.Prefs);
            // GuideInfo is itself a JSON string inside the prefs, so it is parsed separately and
            // written back as a string.
            JsonNode guide = JsonNode.Parse((string)prefs["GuideInfo"]);
            guide["_unfinish"] = new JsonArray();
            guide["_unFinishMap"] = new JsonArray();
            guide["_waitMap"] = new JsonArray();
            prefs["GuideInfo"] = guide.ToJsonString();
            // The whole prefs object is written back after the guide lists are emptied.
            File.WriteAllText(game.SaveFile, prefs.ToJsonString());
        }

        // The ladder save after the first ladder visit: a nickname picked, checked and archived.
        static string Archived(Game game)
        {
            LadderSave(game);
            // Clicks the random-name button and confirms, then waits for the server's check.
            game.Run(InHub("click RandomNBg/RandomBtn", "click RandomNBg/ConfirmBtn", Wait));
            string name = Pref(game, "PlayerName");
            // The stored name must differ from "你" after the confirm.
            Assert.NotEqual("你", name);
            return name;
        }

        [Fact]
        public void TheLadderHubAsksTheSeasonFirstAndShowsItWithTheNamePrompt()
        {
            using Game game = new Game();
            using Server server = new Server(game);
            // No server wait runs after opening the hub; the dumps follow the open step's Wait.
            LadderSave(game);
            string output = game.Run(InHub("show " + Hub, "show RandomNameView"));
            Assert.DoesNotContain("Exception", output);
            JsonNode season = server.State()["season"];
            // The season label is two timestamps of the form yyyy.MM.dd HH:mm joined by a hyphen,
            // inside quotes.
            Assert.Matches(Hub + "/RightAbout/Time \"" + @"\d{4}\.\d\d\.\d\d \d\d:\d\d-\d{4}\.\d\d\.\d\d \d\d:\d\d" + "\"", output);
            Assert.Contains(Hub + "/LeftAbout/Level \"Bronze\"", output);
            Assert.Contains(Hub + "/LeftAbout/Score \"0\"", output);
            Assert.Contains("UIRoot/UIRoot2D/RandomNameView/RandomNBg/ConfirmBtn", output);
            // The state file the server wrote holds season 1.
            Assert.Equal(1, (int)season["id"]);
        }

        [Fact]
        public void ATypedNicknameIsCheckedArchivedAndKept()
        {
            using Game game = new Game();
            using Server server = new Server(game);
            LadderSave(game);
            // Three entries in turn: an empty name, a name holding a blocked word, then a valid
            // one; each rejected entry's tip is dumped and given 200 frames before the next entry.
            string output = game.Run(InHub("type RandomNBg/Name", "click RandomNBg/ConfirmBtn", "show TipView/Bg", "frames 200",
                "type RandomNBg/Name no badword", "click RandomNBg/ConfirmBtn", "show TipView/Bg", "frames 200",
                "type RandomNBg/Name Speedy Li", "click RandomNBg/ConfirmBtn", Wait));
            Assert.Contains("TipView/Bg/Text \"当前名字为空！\"", output);
            Assert.Contains("TipView/Bg/Text \"当前包含不文明用语！\"", output);
            string name = Pref(game, "PlayerName");
            Assert.Equal("Speedy Li", name);
            // The server keys players by UnityEngine.SystemInfo.deviceUniqueIdentifier, so the
            // test looks the player up by that same value.
            JsonNode player = server.State()["players"][UnityEngine.SystemInfo.deviceUniqueIdentifier];
            Assert.True((bool)player["archived"]);
            Assert.Equal(name, (string)player["nikeName"]);
            // carStatus is a semicolon-separated list of 14 entries.
            Assert.Equal(14, ((string)player["carStatus"]).Split(';').Length);
            // With IsFirstRanking at "0", the second hub visit below shows the name on the hub and
            // no name prompt.
            Assert.Equal("0", Pref(game, "IsFirstRanking"));
            output = game.Run(InHub("show " + Hub + "/Top", "show RandomNameView"));
            Assert.Contains(Hub + "/Top/Name \"" + name + "\"", output);
            Assert.DoesNotContain("RandomNameView/RandomNBg", output);
        }

        [Fact]
        public void MatchingFindsFiveOpponentsAndStartsTheLadderRace()
        {
            using Game game = new Game();
            using Server server = new Server(game);
            Archived(game);
            // 60 frames after the match click the wait view shows its countdown; 200 more frames
            // pass before a full dump.
            string output = game.Run(InHub("click " + Hub + "/ButtomBtns/MatchBtn/Btn", "frames 60", "show WaitView", "frames 200", "show"));
            Assert.Contains("WaitView/Text \"Starting in 2\"", output);
            Assert.Contains("匹配接收到下行", output);
            // "Just4Test" must appear at the start of a line of the output.
            Assert.Contains("\nJust4Test", output);
            // LadderEntity is a JSON string inside the prefs, parsed again to reach the opponent
            // list.
            JsonNode ladder = JsonNode.Parse(Pref(game, "LadderEntity"));
            JsonArray npcs = ladder["_curData"]["_NPCList"].AsArray();
            Assert.True(npcs.Count >= 5);
        }

        [Fact]
        public void ASupplyItemIsBoughtWithGoldBeforeTheMatch()
        {
            using Game game = new Game();
            using Server server = new Server(game);
            Archived(game);
            // Gold goes from 0 to 500 so one supply item can be bought.
            EditPrefs(game, Q("\"GOLD\":0"), Q("\"GOLD\":500"));
            JsonNode prefs = JsonNode.Parse(game.Prefs);
            // Set as a JSON number on the parsed prefs, then the whole file is rewritten.
            prefs["IS_HAS_ENABLE_SEPCIAL"] = 1;
            File.WriteAllText(game.SaveFile, prefs.ToJsonString());
            string output = game.Run(InHub("click " + Hub + "/ButtomBtns/MatchBtn/Btn", "frames 5", "click SupplyBg/Item1/Image",
                "show SupplyView/SupplyBg/Item1", "show SupplyView/SupplyBg/Gold", "click SupplyBg/Next", Race, "show"));
            Assert.Contains("SupplyBg/Item1/Num \"x1\"", output);
            // 500 gold less one item leaves 400 on the supply view, and the saved prefs hold the
            // same 400.
            Assert.Contains("SupplyBg/Gold/Num \"400\"", output);
            Assert.Contains("匹配接收到下行", output);
            Assert.Contains("\nJust4Test", output);
            Assert.Contains(Q("\"GOLD\":400"), game.Prefs);
        }

        [Fact]
        public void TheLeaderboardListsTheArchivedPlayers()
        {
            using Game game = new Game();
            using Server server = new Server(game);
            string name = Archived(game);
            // Opens the leaderboard, waits, refreshes and waits again; with this player as the
            // only archived one, the first row is rank 1.
            string output = game.Run(InHub("click " + Hub + "/Top/RankBtn/Btn", Wait, "click RankingList/RefreshBtn", Wait, "show RankingList"));
            string item = "RankingList/RankingList/ScrollView/ScrollRect/Content/TopRankItem";
            Assert.Contains(item + "/Rank \"1\"", output);
            Assert.Contains(item + "/Name \"" + name + "\"", output);
            Assert.Contains(item + "/Level \"Bronze\"", output);
            Assert.Contains("RankingList/PlayerComInfo/Name \"" + name + "\"", output);
        }

        [Fact]
        public void TheLadderInfoPopUpsOpenAndClose()
        {
            using Game game = new Game();
            using Server server = new Server(game);
            Archived(game);
            // Each of the five pop-ups is opened, dumped and closed, with 20 frames after each
            // close.
            string output = game.Run(InHub(
                "click " + Hub + "/ButtomBtns/LevelBtn/Btn", "frames 5", "show Level", "click Level/Close/CloseBtn", "frames 20",
                "click " + Hub + "/Top/ReacentRecordBtn/Btn", "frames 5", "show ReacentRecord", "click ReacentRecord/Close/CloseBtn", "frames 20",
                "click " + Hub + "/Top/RewardBtn/Btn", "frames 5", "show Reward", "click Reward/Close/CloseBtn", "frames 20",
                "click " + Hub + "/Top/RuleBtn/Btn", "frames 5", "show Rule", "click Rule/Close/CloseBtn", "frames 20",
                "click " + Hub + "/Top/ItemBtn/Btn", "frames 5", "show Explain", "click Content/CloseBtnBg/CloseBtn", "frames 20",
                "show UIRoot/UIRoot2D"));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("Content/LevelType1/Name \"Bronze\"", output);
            // Both Bronze and Silver rows share the LevelType1 path, so these checks only prove
            // that each text appears somewhere in the output.
            Assert.Contains("Content/LevelType1/Num3/Intergral \"600 — 999\"", output);
            Assert.Contains("Content/LevelType1/Name \"Silver\"", output);
            Assert.Contains("Content/LevelType1/Num2/Intergral \"1000+\"", output);
            Assert.Contains("ReacentRecord/ReacentRecord/ScrollView", output);
            Assert.Contains("Reward/text/ScrollView/Content/Text \"第1名", output);
            Assert.Contains("Content/Content/Text \"Ladder rules\"", output);
            Assert.Contains("ScrollView/Content/Text \"Item help\"", output);
            // Takes the text from the last full UIRoot2D dump; the trailing "\n" in each check
            // matches only the view's own line, so none of the five views may remain there.
            string after = output.Substring(output.LastIndexOf("\nUIRoot/UIRoot2D\n"));
            foreach (string view in new[] { "Level", "ReacentRecord", "Reward", "Rule", "Explain" })
                Assert.DoesNotContain("UIRoot/UIRoot2D/" + view + "\n", after);
        }

        // A ladder race that was started and left counts at the next ladder visit (RANK_SETTLE), so
        // the player is ranked when the season ends.
        static string RankedInEndedSeason(Game game, Server server)
        {
            // The race is started and left after the scene loads; the next plain hub visit settles
            // it on the server.
            string name = Archived(game);
            game.Run(InHub("click " + Hub + "/ButtomBtns/MatchBtn/Btn", Race));
            game.Run(InHub());
            // The settlement is recorded against season 1 before that season is ended.
            Assert.Equal(1, (int)server.State()["players"][UnityEngine.SystemInfo.deviceUniqueIdentifier]["lastSettleSeason"]);
            server.EndSeason();
            return name;
        }

        [Fact]
        public void ASeasonRewardMailIsGrantedOnce()
        {
            using Game game = new Game();
            using Server server = new Server(game);
            RankedInEndedSeason(game, server);
            // Waits in the city for the mail pop-up, dumps it, claims it and waits again; the bar
            // then shows the 2000 gold formatted as "2,000".
            string output = game.Run(InCity(Wait, "show Message", "click Message/Button", Wait, "show " + Bar + "/GoldBg", "show Message"));
            Assert.Contains("Message/Info/Item1/Num \"2000\"", output);
            Assert.Contains(Bar + "/GoldBg/num \"2,000\"", output);
            // A further start shows no mail and the same gold, and the server marks the first
            // reward as claimed, so it is granted only once.
            output = game.Run(InCity(Wait, "show Message", "show " + Bar + "/GoldBg"));
            Assert.DoesNotContain("UIRoot/UIRoot2D/Message", output);
            Assert.Contains(Bar + "/GoldBg/num \"2,000\"", output);
            Assert.True((bool)server.State()["rewards"][0]["claimed"]);
        }

        [Fact]
        public void TheSeasonResultsListTheRankedPlayersAfterTheSeason()
        {
            using Game game = new Game();
            using Server server = new Server(game);
            // Opens the reward drop-down, waits 20 frames, clicks the activity entry, then waits
            // on the server.
            string[] activity = { "click " + Bar + "/Reward/Reward", "frames 20", "click " + Bar + "/RewardDropDown/Activity", Wait };
            string name = Archived(game);
            // The tip is dumped three times 40 frames apart so at least one dump catches it while
            // shown.
            string output = game.Run(InCity(activity[0], activity[1], activity[2], "frames 40", "show TipView", "frames 40", "show TipView", "frames 40", "show TipView"));
            Assert.Contains("TipView/Bg/Text \"活动未开启\"", output);
            // A race left and then settled by a second hub visit ranks the player before the
            // season ends.
            game.Run(InHub("click " + Hub + "/ButtomBtns/MatchBtn/Btn", Race));
            game.Run(InHub());
            server.EndSeason();
            // After the season ends: open the drop-down and dump the activity entry with its
            // badge, open the results, close them, open and close the drop-down twice, then dump
            // the entry again.
            output = game.Run(InCity(Wait, activity[0], activity[1], "show " + Bar + "/RewardDropDown/Activity", activity[2], activity[3], "show LadderInfoView",
                "click LadderInfoView/Close/CloseBtn", "frames 20", activity[0], activity[1], activity[0], activity[1], "show " + Bar + "/RewardDropDown/Activity"));
            Assert.Contains("LadderInfoItem/Name \"" + name + "\"", output);
            Assert.Contains("LadderInfoItem/Rank \"1\"", output);
            // The activity badge lights at the season's end and goes off once its results are seen.
            int lit = output.IndexOf("RewardDropDown/Activity/Tip");
            // The badge line must appear, and appear before the results list.
            Assert.True(lit > 0 && lit < output.IndexOf("LadderInfoItem/Name"));
            // No badge may follow the last dump of the activity entry.
            Assert.DoesNotContain("Activity/Tip", output.Substring(output.LastIndexOf("RewardDropDown/Activity\n")));
        }

        [Fact]
        public void TheMarqueeShowsTheServersNotices()
        {
            using Game game = new Game();
            using Server server = new Server(game);
            string name = Archived(game);
            // A plain city run comes first; the marquee is read on the run after it.
            game.Run(InCity());
            string output = game.Run(InCity(Wait, "show Marquee"));
            // The marquee text must hold the player's name followed by the login notice.
            Assert.Matches("Marquee/BG/Text \".*" + name + ".*玩家登录\"", output);
        }

        // A ladder race left at 0 points keeps the player Bronze and posts no promotion; one
        // left at 1300 points makes the player Silver, and the ticker tells the Bronze player's
        // login, then the promotion to Silver.
        [Fact]
        public void TheTickerShowsThePlayersOwnGradeAndAPromotionOnlyForARise()
        {
            using Game game = new Game();
            using Server server = new Server(game);
            string name = Archived(game);
            string[] leave = { "click " + Hub + "/ButtomBtns/MatchBtn/Btn", Race };
            // The first race is left at 0 points and settled by the next hub visit, which keeps
            // grading at 0.
            game.Run(InHub(leave));
            game.Run(InHub());
            server.Stop();
            JsonNode state = server.State();
            Assert.Equal(0, (int)state["players"][UnityEngine.SystemInfo.deviceUniqueIdentifier]["grading"]);
            // 1300 points is written while the server is stopped; the second race left after the
            // restart is the one that promotes.
            state["players"][UnityEngine.SystemInfo.deviceUniqueIdentifier]["integral"] = 1300;
            File.WriteAllText(server.StatePath, state.ToJsonString());
            server.Start();
            game.Run(InHub(leave));
            string output = game.Run(InHub(Wait, "show Marquee"));
            output += game.Run(InCity(Wait, "show Marquee"));
            Assert.DoesNotContain("Exception", output);
            int bronze = output.IndexOf("Bronze</color><color=#00b4ff>" + name + "</color>玩家登录");
            // The Bronze login line must come first, then the Silver promotion line.
            Assert.True(bronze > 0 && output.IndexOf(name + "</color>成功晋级<color=#ffba00>Silver") > bronze);
            // Only one notice of type 1 is stored.
            Assert.Single(server.State()["notices"].AsArray(), n => (int)n["type"] == 1);
        }

        // An archived ladder player at `integral` points and five more players of the same points and car.
        static string WithFiveRivals(Game game, Server server, int integral)
        {
            // Gives the player `integral` points and adds five copies keyed "rival1" to "rival5",
            // each with its own machineId and nickname.
            string name = Archived(game);
            server.Stop();
            JsonNode state = server.State();
            state["players"][UnityEngine.SystemInfo.deviceUniqueIdentifier]["integral"] = integral;
            for (int i = 1; i <= 5; i++)
            {
                // DeepClone gives each rival its own node; one JsonNode cannot be added under two
                // parents.
                JsonNode rival = state["players"][UnityEngine.SystemInfo.deviceUniqueIdentifier].DeepClone();
                rival["machineId"] = "rival" + i;
                rival["nikeName"] = "rival" + i;
                state["players"]["rival" + i] = rival;
            }
            File.WriteAllText(server.StatePath, state.ToJsonString());
            server.Start();
            return name;
        }

        // A ladder race left on a device whose locale writes decimals with a comma still costs half
        // the loss of the K factor 32 against each of five players of equal points (table factor 0.5).
        [Fact]
        public void ALadderRaceLeftUnderACommaLocaleCostsTheUsualPoints()
        {
            using Game game = new Game();
            using Server server = new Server(game);
            WithFiveRivals(game, server, 300);
            // The game runs under a German locale, which writes decimals with a comma.
            game.Settings["LC_ALL"] = "de_DE.UTF-8";
            game.Run(InHub("click " + Hub + "/ButtomBtns/MatchBtn/Btn", Race));
            string output = game.Run(InHub("show " + Hub + "/LeftAbout/Score"));
            // Five equal-point rivals at K 32 and factor 0.5 cost 16 each, 80 in all; this race
            // halves that, so 300 − 40 = 260.
            Assert.Contains(Hub + "/LeftAbout/Score \"260\"", output);
        }

        // The item race against the matched opponents runs to its end (the
        // player's car picks up the item box past the start on the way, then is held into a spin
        // for 5 s, so it comes in last), its settlement takes ladder points (a loss to five players
        // of equal points costs half the K factor 32 for each), RANK_SETTLE and the race log reach
        // the server, and the leaderboard then shows the new score.
        [Fact]
        public void TheItemRaceEndsWithItsSettlementWhoseScoreTheLeaderboardShows()
        {
            using Game game = new Game();
            using Server server = new Server(game);
            string name = WithFiveRivals(game, server, 300);
            // After the race loads, 380 frames pass, the left key is held for 250 frames, then
            // 1370 frames run to the finish before the settlement is dumped.
            string output = game.Run(InHub("click " + Hub + "/ButtomBtns/MatchBtn/Btn", Race, "frames 380", "key LeftArrow", "frames 250", "unkey LeftArrow",
                "frames 1370", "show ItemSettle"));
            Assert.DoesNotContain("Exception", output);
            // 300 − 5 × 16 = 220, shown with the −80 change.
            Assert.Contains("ItemSettle/intergral \"积分<color=#ffaa00ff>220（-80）</color>\"", output);
            Assert.True(int.Parse(Pref(game, "KEY_ItemPickItemBox")) >= 1);
            // RankItem6 is the last of six places.
            Assert.Contains("ItemSettle/Rank/RankItem6/Player", output);
            Assert.Contains("ItemSettle/Rank/RankItem6/Name \"" + name + "\"", output);
            JsonNode player = server.State()["players"][UnityEngine.SystemInfo.deviceUniqueIdentifier];
            Assert.Equal(220, (int)player["integral"]);
            // The first race log holds place 6 and try number 1.
            JsonNode log = server.State()["userLogs"][0];
            Assert.Equal(6, (int)log["curResult"]);
            Assert.Equal(1, (int)log["tryNum"]);
            output = game.Run(InHub("click " + Hub + "/Top/RankBtn/Btn", Wait, "click RankingList/RefreshBtn", Wait, "show RankingList"));
            Assert.Contains("Content/TopRankItem/Internal \"220\"", output);
        }

        // Driven well (straight through the item box past the start, then short right
        // taps round the track's one bend), the item race is won; five wins over players of equal
        // points earn half the K factor 32 each, and first place the full gold and refit points.
        [Fact]
        public void AnItemRaceDrivenWellIsWonAndRaisesTheLadderPoints()
        {
            using Game game = new Game();
            using Server server = new Server(game);
            string name = WithFiveRivals(game, server, 520);
            // 170 taps, each holding the right key for 4 frames and releasing it for 2: 1020
            // frames in all.
            string[] taps = Enumerable.Range(0, 170).SelectMany(i => new[] { "key RightArrow", "frames 4", "unkey RightArrow", "frames 2" }).ToArray();
            // Game.Then nests the match, the taps and the final wait into one list inside the hub
            // prefix.
            string output = game.Run(InHub(Game.Then(new[] { "click " + Hub + "/ButtomBtns/MatchBtn/Btn", Race, "frames 360" }, Game.Then(taps, "frames 600", "show ItemSettle"))));
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("ItemSettle/Rank/RankItem1/Name \"" + name + "\"", output);
            // 520 + 5 × 16 = 600, shown with the +80 change.
            Assert.Contains("ItemSettle/intergral \"积分<color=#ffaa00ff>600（+80）</color>\"", output);
            Assert.Contains("ItemSettle/Glod/Num \"x60(0)\"", output);
            Assert.Contains("ItemSettle/Refit/Num \"x10\"", output);
            Assert.Equal(600, (int)server.State()["players"][UnityEngine.SystemInfo.deviceUniqueIdentifier]["integral"]);
        }

        [Fact]
        public void WithoutAServerTheLadderShowsTheNoNetworkTip()
        {
            using Game game = new Game();
            // No Server is built, so this test never sets game.ServerUrl.
            LadderSave(game);
            string output = game.Run(InCity("click MainView/BottonBtn/RankingBtn", "frames 40", "show TipView", "frames 40", "show TipView", "frames 40", "show UIRoot/UIRoot2D"));
            Assert.Contains("TipView/Bg/Text \"No network\"", output);
            Assert.DoesNotContain("ManyPeopleRankView", output);
            // The last full dump must hold no wait view.
            Assert.DoesNotContain("WaitView", output.Substring(output.LastIndexOf("\nUIRoot/UIRoot2D\n")));
        }
    }
}
