// Rules of the data layer the game's jobs rest on: how the tables under Resources are read (tab
// separated fields, comments, #version, columns filled by reflection), the list forms of the text
// columns as the loaders and their callers parse them, and the ghost record's write/read round trip.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

namespace Race.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so _dir is unique per test, and Dispose removes
    /// only that test's folder.
    /// </summary>
    public sealed class DataTests : IDisposable
    {
        // Files written by a test go to a fresh folder under the Resources root (Resources caches by path).
        readonly string _dir = "test-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Creates the folder on each call, which does nothing if it already exists, and returns an
        /// absolute path for writing. Readers instead take the path relative to Resources.Root, as
        /// _dir + "/name".
        /// </summary>
        string Full(string name) { return Path.Combine(Directory.CreateDirectory(Path.Combine(Resources.Root, _dir)).FullName, name); }

        public void Dispose()
        {
            // The Exists check is needed because a test that never calls Full creates no folder.
            string dir = Path.Combine(Resources.Root, _dir);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        [Fact]
        public void ReaderSplitsOnTabsSkipsCommentsAndBlankLinesAndTakesTheVersionFromTheHeader()
        {
            // Written with a byte-order mark and mixed CRLF/LF line endings. The first "#version
            // 7" sets Version, and the later "#version 9" counts only as a comment. The comment,
            // the blank line and the whitespace-only line are skipped, which leaves three records:
            // "1", "", "two words" / "2.5", "true" / "3". Reads run across records in order.
            File.WriteAllText(Full("format.xd"), "#version 7\r\n# a comment\r\n1\t\ttwo words\r\n\r\n   \r\n#version 9\r\n2.5\ttrue\r\n3\n", new UTF8Encoding(true));
            XDReader r = XDReader.Create(_dir + "/format.xd");
            Assert.Equal(7, r.Version);
            Assert.Equal(3, r.RecordCount);
            Assert.Equal(1, r.readInt());
            Assert.Equal(0, r.readShort());             // an empty number field reads as 0
            Assert.Equal("two words", r.readString());  // spaces stay inside a field
            Assert.Equal(2.5f, r.readFloat());
            Assert.True(r.readBool());
            Assert.Equal(3, r.readInt());
            // Reading past the last field of the last record throws rather than returning a
            // default.
            Assert.Throws<InvalidOperationException>(() => r.readInt());
        }

        [Fact]
        public void CreateGivesNullForAMissingTableAndLoadWayPassesItOn()
        {
            Assert.Null(XDReader.Create("System/no_such_table.xd"));
            Assert.Null(SReader.Create("NoSuchFolder/no_such_table.xd"));
            Assert.Null(WPHelper.loadWay("Way/no_such_way.xd"));
        }

        [Fact]
        public void ConstantTableKeepsEachTabSeparatedTextWholeForItsCallers()
        {
            CommonDao dao = new CommonDao();
            dao.loadCommonData();
            // The number of non-comment, non-empty lines must equal the entry count, so each
            // record becomes its own entry and none is merged or dropped.
            int records = File.ReadAllLines(Path.Combine(Resources.Root, "System/constant_data.xd")).Count(l => l.Length > 0 && l[0] != '#');
            Assert.Equal(records, dao._commonDic.Count);
            Assert.Equal("Ladder rules", dao._commonDic[CommonDao.LADDER_TEXT]);
            Assert.Equal(new Vector3(0, 5, -10), XDParseUtil.parseVector3(dao._commonDic[CommonDao.CEMERA_POSITION]));
            Assert.Equal(new float[] { 1, 1, 1, 1 }, XDParseUtil.parseArray<float>(dao._commonDic[CommonDao.ROLE_ALL_VALUE]));
        }

        [Fact]
        public void ColumnsAreBaseClassPropertiesThenOwnInDeclarationOrder()
        {
            StageDao dao = new StageDao();
            dao.loadLicenseData();
            LicenseCompetitionData d = dao._licenseList[0];
            // Base CompetitionData columns (the blank npcArr field still counts as a column)...
            Assert.Equal(new object[] { (byte)0, "", (byte)1, (byte)1, "pos_6" }, new object[] { d._id, d._npcArrStr, d._mapId, d._lap, d._carPosition });
            // A blank npcArr text gives an empty array, not null or one empty element.
            Assert.Empty(d._npcArr);
            // ...then the subclass's own, in declaration order.
            Assert.Equal("Ghost/record.xd", d._ghostFile);
            Assert.Equal(new[] { 120f, 50f, 100f, 3f, 30f, 10f }, new[] { d._raceTime, d._endDistanceB, d._endDistanceA, d._breakAotoDriveTime, d._speed, d._ghostPos });
        }

        [Fact]
        public void StageTableListColumnsParseIntoConditionsAwardsAndEnums()
        {
            StageDao dao = new StageDao();
            dao.loadDataFromStageDataXD();
            StageData s = dao._stageList[0];
            Assert.Equal(StageConstant.CompetitionType.CLASICAL, s._competitionType);
            // "type,value;type,value": the first condition is the pass condition.
            Assert.Equal(new[] { (StageConstant.ConditionType.RANK, 3f, true), (StageConstant.ConditionType.DRIFT_METER, 100f, false), (StageConstant.ConditionType.NOS_TIME, 5f, false) },
                         s._passCondition.Select(c => (c._type, c._value, c._isPassCondition)));
            Assert.Equal(new Dictionary<UserConstant.PropType, int> { { UserConstant.PropType.GOLD, 100 } }, s._passAward);
            Assert.Equal(new[] { "Finish in the top 3", "Drift 100 m", "Nitro for 5 s" }, s._conditionDesArr);
            Assert.Equal(new[] { StageConstant.ConditionType.RANK, StageConstant.ConditionType.DRIFT_METER, StageConstant.ConditionType.NOS_TIME }, s._resultStatisticsArr);
            Assert.Equal(new[] { "Top 3", "100 m", "5 s" }, s._conditionDesArr2);
        }

        [Fact]
        public void SignInRowsEndingInBlankFieldsStayAlignedAndBlankMapsAreEmpty()
        {
            SignInDao dao = new SignInDao();
            dao.loadSignInData();
            // Exactly the days 1 to 7 are keys, so rows ending in blank fields did not shift later
            // rows onto wrong ids.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7 }, dao._signInMap.Keys.OrderBy(k => k));
            SignInData first = dao._signInMap[1], last = dao._signInMap[7];
            Assert.False(first._isSpecialDay);
            // Day 1's blank special-award field parses to an empty map rather than null or an
            // error.
            Assert.Empty(first._speicalAwardsMap);
            Assert.Equal(1, first._propAwardsMap[UserConstant.PropType.EXTRACT_SCROLL]);
            Assert.True(last._isSpecialDay);
            Assert.Equal(1, last._speicalAwardsMap[UserConstant.PropType.CAR_AE86]);
            Assert.Equal(new[] { "Car 1" }, last._speicalAwardsDescArr);
        }

        [Fact]
        public void CallerSeparatorsSplitCardPropsLadderRewardsCarStarsAndCurves()
        {
            PayDao payDao = new PayDao();
            payDao.loadPayInfo();
            // A card's propInfo is "once|daily" (PayBiz), each a "type,count;..." map (UserBiz.getPropMap).
            string[] week = XDParseUtil.parseStringArray(payDao._payInfoList.Single(p => p._id == PayConstant.ProductId.WEEK_CARD)._propInfo, '|');
            Assert.Equal(2, week.Length);
            Assert.Equal(new Dictionary<UserConstant.PropType, int> { { UserConstant.PropType.GOLD, 50 }, { UserConstant.PropType.MOD, 20 } }, new UserBiz().getPropMap(week[1]));
            // Callers pass their own separators: ':' for the ladder reward pair and '_' for the
            // car star list.
            Assert.Equal(new[] { 13, 2 }, XDParseUtil.parseArray<int>("13:2", ':'));
            Assert.Equal(new[] { "2", "4" }, XDParseUtil.parseStringArray("2_4", '_'));
            // An enum element may be given as its name or as its number; here 11 parses to MOD.
            Assert.Equal(new[] { UserConstant.PropType.GOLD, UserConstant.PropType.MOD }, XDParseUtil.parseArray<UserConstant.PropType>("GOLD,11"));
            // "time,value,in,out,mode;..." with the mode ignored (the stage scroll view's curve).
            AnimationCurve curve = XDParseUtil.parseAnimationCurve("0.000123295,-0.5000317,3.336288,3.336288,10;0.1500003,1.184476E-06,3.336288,1.428553,21");
            // Two ';' separated keys give two keyframes. The fifth value of each, the mode, takes
            // no part in the result.
            Assert.Equal(2, curve.keys.Length);
            Assert.Equal(1.184476E-06f, curve.keys[1].value);
            Assert.Equal(1.428553f, curve.keys[1].outTangent);
        }

        [Fact]
        public void GhostRecordWrittenByXDWriterReadsBackThroughXDReader()
        {
            GhostRecord saved = new GhostRecord();
            for (int i = 0; i < 3; i++)
            {
                // The timestamps, such as 1/3, and the 1e-6 coordinate are not exact in text, so
                // only an exact float round trip passes. The state puts STATE_DRIFT at bit i and
                // also sets bit 63. For i = 2, that is STATE_DRIFT << 2 | 1UL << 63, which checks
                // that all 64 bits of the ulong survive.
                GhostData g = new GhostData(i * 0.1f + 1f / 3f, new Vector3(i * 1.1f, -2.7f, 1e-6f), new Vector3(0, 359.9f - i, 0), new Vector3(1.5f, 0, 0), (ulong)GhostData.STATE_DRIFT << i | 1UL << 63);
                // Each sample gets its own distance, 7.25 less than the one before.
                g.setDistance(900.6307f - i * 7.25f);
                saved.addGhostData(ref g, true);
            }
            XDWriter w = XDWriter.Create(Full("ghost.xd"));
            saved.Save(w);
            w.close();
            // Same layout as the shipped ghost: one sample a line, 12 tab-separated fields.
            string[] lines = File.ReadAllLines(Full("ghost.xd"));
            // Both the written file and the shipped record need exactly 12 fields on every data
            // line.
            Assert.Equal(new[] { 12, 12, 12 }, lines.Select(l => l.Split('\t').Length));
            Assert.All(File.ReadAllLines(Path.Combine(Resources.Root, "Ghost/record.xd")).Where(l => !l.StartsWith("#")), l => Assert.Equal(12, l.Split('\t').Length));
            GhostRecord loaded = new GhostRecord();
            loaded.Load(XDReader.Create(_dir + "/ghost.xd"));
            Assert.Equal(3, loaded.GetDataCount());
            Assert.Equal(saved._totalTime, loaded._totalTime);
            for (int i = 0; i < 3; i++)
            {
                GhostData a = saved.GetGhostAt(i), b = loaded.GetGhostAt(i);
                // Fields are compared with exact equality, so every float, vector and the ulong
                // state must read back bit for bit.
                Assert.Equal(new object[] { a._timestamp, a._position, a._carRotation, a._susRotation, a._carState, a._distance, a._during },
                             new object[] { b._timestamp, b._position, b._carRotation, b._susRotation, b._carState, b._distance, b._during });
            }
        }
    }
}
