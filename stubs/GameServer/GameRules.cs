/*
 * Stand-in for the game's server: the answer to each protocol id, computed from the request and
 * from the stored state. Names are checked against the names already taken, archives and race
 * settles keep the player's ladder record (car status string, grade, score), the ladder lists the
 * stored scores, matching picks opponents from stored archives, seasons end on the clock and rank
 * the players who raced in them, each ranked player gets one season reward mail that can be
 * claimed once, and grade rises and logins become marquee notices.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Race;

namespace GameServer
{
    public class GameRules
    {
        public const string CODE_OK = "10000";
        public const string CODE_NAME_EMPTY = "-10001";
        public const string CODE_NAME_ILLEGAL = "-10002";
        public const string CODE_NAME_TAKEN = "-10003";
        public const string CODE_SERVER_ERROR = "-10004";

        public const int NAME_MAX_LENGTH = 12;
        /// <summary>The game builds a race only from five or more opponents.</summary>
        public const int OPPONENTS = 5;
        public const int LADDER_TOP_COUNT = 50;
        public const int SEASON_LIST_COUNT = 50;
        public const int NOTICES_KEPT = 50;
        public const int LOGS_KEPT = 500;

        /// <summary>Length of a season in hours (environment RACE_SEASON_HOURS, default one week).</summary>
        public const string SEASON_HOURS_VARIABLE = "RACE_SEASON_HOURS";
        /// <summary>Contact text sent with the season results (environment RACE_SERVER_CONTACT).</summary>
        public const string CONTACT_VARIABLE = "RACE_SERVER_CONTACT";

        private const int MARQUEE_RISE = 1;
        private const int MARQUEE_LOGIN = 2;
        private const string TIME_FORMAT = "yyyy.MM.dd HH:mm";

        private readonly ServerState _state;
        private readonly TimeSpan _seasonLength;
        private readonly string _contact;
        private readonly Random _random = new Random();

        public GameRules(ServerState state)
        {
            _state = state;
            double hours;
            string text = Environment.GetEnvironmentVariable(SEASON_HOURS_VARIABLE);
            if (string.IsNullOrEmpty(text) || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out hours) || hours <= 0)
            {
                hours = 24 * 7;
            }
            _seasonLength = TimeSpan.FromHours(hours);
            _contact = Environment.GetEnvironmentVariable(CONTACT_VARIABLE) ?? string.Empty;
        }

        public NickNameResponse nickName(NickNameRequest request)
        {
            NickNameResponse response = new NickNameResponse();
            string name = request.nickname == null ? string.Empty : request.nickname.Trim();
            if (string.IsNullOrEmpty(request.machineId))
            {
                response.code = CODE_SERVER_ERROR;
            }
            else if (name.Length == 0)
            {
                response.code = CODE_NAME_EMPTY;
            }
            else if (name.Length > NAME_MAX_LENGTH || name.Any(c => char.IsControl(c) || c == ';' || c == ','))
            {
                response.code = CODE_NAME_ILLEGAL;
            }
            else if (isNameTaken(name, request.machineId))
            {
                response.code = CODE_NAME_TAKEN;
            }
            else
            {
                _state.getOrAddPlayer(request.machineId).reservedName = name;
                response.code = CODE_OK;
            }
            return response;
        }

        public CommonResponse archive(PlayerActiveRequest request)
        {
            CommonResponse response = new CommonResponse();
            response.url = string.Empty;
            response.message = string.Empty;
            string name = request.nikeName == null ? string.Empty : request.nikeName.Trim();
            if (string.IsNullOrEmpty(request.machineId) || string.IsNullOrEmpty(request.carStatus) || name.Length == 0)
            {
                response.code = CODE_SERVER_ERROR;
                response.message = "machineId, carStatus and nikeName are needed";
                return response;
            }
            if (isNameTaken(name, request.machineId))
            {
                response.code = CODE_NAME_TAKEN;
                return response;
            }
            PlayerRecord record = _state.getOrAddPlayer(request.machineId);
            record.archived = true;
            record.reservedName = null;
            record.channelId = request.channelId;
            record.nikeName = name;
            record.carStatus = request.carStatus;
            record.grading = request.grading;
            record.integral = request.integral;
            record.level = request.level;
            record.licence = request.licence;
            record.portrait = request.portrait;
            record.prValue = request.prValue;
            record.status = request.status;
            response.code = CODE_OK;
            return response;
        }

        public CommonResponse login(LoginLogRequest request)
        {
            CommonResponse response = new CommonResponse();
            response.url = string.Empty;
            response.message = string.Empty;
            if (string.IsNullOrEmpty(request.machineId))
            {
                response.code = CODE_SERVER_ERROR;
                return response;
            }
            PlayerRecord record = _state.getOrAddPlayer(request.machineId);
            record.loginCount++;
            record.lastLoginTime = request.loginTime;
            addKept(_state.logins, request);
            if (record.archived)
            {
                _state.addNotice(MARQUEE_LOGIN, record.nikeName, record.grading);
            }
            response.code = CODE_OK;
            return response;
        }

        public LadderTopList ladderTop(LadderTopListRequest request)
        {
            LadderTopList response = new LadderTopList();
            List<PlayerRecord> ranked = ladder();
            for (int i = 0; i < ranked.Count && i < LADDER_TOP_COUNT; i++)
            {
                response.topLists.Add(topListItem(ranked[i], i + 1));
            }
            return response;
        }

        /// <summary>
        /// Stores the settled race: the player's grade, score and car. A grade above the stored one
        /// becomes a marquee notice. The reply lists the player's own ladder entry.
        /// </summary>
        public LadderTopList rankSettle(LadderClearingRequest request)
        {
            LadderTopList response = new LadderTopList();
            if (string.IsNullOrEmpty(request.machineId))
            {
                return response;
            }
            checkSeason();
            PlayerRecord record = _state.getOrAddPlayer(request.machineId);
            bool isRise = record.carStatus != null && request.grading > record.grading;
            if (!string.IsNullOrEmpty(request.nikeName))
            {
                record.nikeName = request.nikeName;
            }
            if (!string.IsNullOrEmpty(request.carStatus))
            {
                record.carStatus = request.carStatus;
            }
            record.grading = request.grading;
            record.integral = request.integral;
            record.level = request.level;
            record.licence = request.licence;
            record.portrait = request.portrait;
            record.prValue = request.prValue;
            record.status = request.status;
            record.lastSettleSeason = _state.season.id;
            record.settleCount++;
            if (isRise && !string.IsNullOrEmpty(record.nikeName))
            {
                _state.addNotice(MARQUEE_RISE, record.nikeName, record.grading);
            }
            List<PlayerRecord> ranked = ladder();
            int index = ranked.IndexOf(record);
            if (index >= 0)
            {
                response.topLists.Add(topListItem(record, index + 1));
            }
            return response;
        }

        private static LadderTopList.LadderTopListItem topListItem(PlayerRecord record, int rank)
        {
            LadderTopList.LadderTopListItem item = new LadderTopList.LadderTopListItem();
            item.machineId = record.machineId;
            item.nikeName = record.nikeName;
            item.carStatus = record.carStatus;
            item.grading = record.grading;
            item.integral = record.integral;
            item.level = record.level;
            item.licence = record.licence;
            item.portrait = record.portrait;
            item.prValue = record.prValue;
            item.status = record.status;
            item.rank = rank;
            return item;
        }

        /// <summary>
        /// Opponents for a ladder race: the stored players nearest to the requester's score, then,
        /// when fewer than five exist, generated rivals that drive car status strings received from
        /// players (the other players' strings, or the requester's own when nobody else is stored). An unknown requester, or a
        /// server that holds no car status at all, gets an empty list.
        /// </summary>
        public LadderSelectList matchOpponent(LadderSelect request)
        {
            LadderSelectList response = new LadderSelectList();
            PlayerRecord self;
            if (string.IsNullOrEmpty(request.machineId) || !_state.players.TryGetValue(request.machineId, out self) || string.IsNullOrEmpty(self.carStatus))
            {
                return response;
            }
            response.integral = self.integral;
            List<PlayerRecord> ranked = ladder();
            List<PlayerRecord> others = ranked.Where(p => p != self)
                .OrderBy(p => Math.Abs(p.integral - self.integral)).ThenBy(p => _random.Next()).ToList();
            foreach (PlayerRecord other in others.Take(OPPONENTS))
            {
                response.selectLists.Add(selectItem(other, other.machineId, other.nikeName, other.integral, ranked.IndexOf(other) + 1));
            }
            List<PlayerRecord> models = others.Count > 0 ? others : new List<PlayerRecord> { self };
            HashSet<string> names = new HashSet<string>(_state.players.Values.Select(p => p.nikeName).Where(n => n != null));
            for (int i = 0; response.selectLists.Count < OPPONENTS; i++)
            {
                PlayerRecord model = models[i % models.Count];
                string name;
                do
                {
                    name = "车手" + _random.Next(1000, 10000);
                }
                while (!names.Add(name));
                int integral = Math.Max(0, self.integral + _random.Next(-100, 101));
                PlayerRecord face = ranked.Count > 0 ? ranked[_random.Next(ranked.Count)] : self;
                LadderSelectList.LadderSelectListItem item = selectItem(model, "rival-" + name, name, integral, 0);
                item.portrait = face.portrait;
                response.selectLists.Add(item);
            }
            return response;
        }

        public RewardRes awardCheck(RewardReq request)
        {
            RewardRes response = new RewardRes();
            if (string.IsNullOrEmpty(request.machineId))
            {
                return response;
            }
            checkSeason();
            response.playerId = _state.getOrAddPlayer(request.machineId).playerId;
            DateTime now = DateTime.Now;
            foreach (Reward reward in _state.rewards.Where(r => r.machineId == request.machineId && !r.claimed && r.expires > now))
            {
                RewardRes.RewardMsgItem item = new RewardRes.RewardMsgItem();
                item.rewardId = reward.rewardId;
                item.season = reward.season;
                item.desc = reward.desc;
                item.items = reward.items;
                response.msgItem.Add(item);
            }
            return response;
        }

        /// <summary>
        /// Status 0 when the machine's reward is still unclaimed and not expired (it is marked
        /// claimed), 1 when it was claimed already, 2 when there is no such reward or it expired.
        /// </summary>
        public RewardConfirmRes awardConfirm(RewardConfirmReq request)
        {
            RewardConfirmRes response = new RewardConfirmRes();
            Reward reward = _state.rewards.FirstOrDefault(r => r.rewardId == request.rewardId && r.machineId == request.machineId);
            if (reward == null || reward.expires <= DateTime.Now)
            {
                response.status = 2;
            }
            else if (reward.claimed)
            {
                response.status = 1;
            }
            else
            {
                reward.claimed = true;
                response.status = 0;
            }
            return response;
        }

        public SeasonConfigRes awardSeason(SeasonConfigReq request)
        {
            checkSeason();
            SeasonConfigRes response = new SeasonConfigRes();
            response.id = _state.season.id.ToString();
            response.startTime = _state.season.start.ToString(TIME_FORMAT);
            response.endTime = _state.season.end.ToString(TIME_FORMAT);
            response.desc = rewardDescription();
            // Only a score the server got from the player is sent back; otherwise the game keeps its own.
            PlayerRecord record = null;
            if (!string.IsNullOrEmpty(request.machineId))
            {
                _state.players.TryGetValue(request.machineId, out record);
            }
            response.integral = record != null && record.carStatus != null ? record.integral.ToString() : string.Empty;
            return response;
        }

        public SeasonResults seasonResults(SeasonResultReq request)
        {
            checkSeason();
            SeasonResults response = new SeasonResults();
            response.contactInfo = _contact;
            if (_state.results.Count == 0)
            {
                response.startTime = _state.season.start.ToString(TIME_FORMAT);
                response.endTime = _state.season.end.ToString(TIME_FORMAT);
                return response;
            }
            SeasonResult last = _state.results[_state.results.Count - 1];
            response.startTime = last.season.start.ToString(TIME_FORMAT);
            response.endTime = last.season.end.ToString(TIME_FORMAT);
            response.startRewardTime = last.rewardStart.ToString(TIME_FORMAT);
            response.endRewardTime = last.rewardEnd.ToString(TIME_FORMAT);
            foreach (SeasonEntry entry in last.entries.Take(SEASON_LIST_COUNT))
            {
                SeasonResults.SeasonResultsItem item = new SeasonResults.SeasonResultsItem();
                item.machineId = entry.machineId;
                item.playerId = entry.playerId;
                item.nickName = entry.nickName;
                item.items = entry.items;
                response.seasonLists.Add(item);
            }
            return response;
        }

        /// <summary>
        /// The notices this machine has not been sent yet, oldest first.
        /// </summary>
        public NoticeMsgRes marquee(NoticeMsgReq request)
        {
            NoticeMsgRes response = new NoticeMsgRes();
            string machineId = request.machineId ?? string.Empty;
            int seen;
            _state.noticeSeen.TryGetValue(machineId, out seen);
            foreach (Notice notice in _state.notices.Where(n => n.seq > seen))
            {
                NoticeMsgRes.NoticeMsgItem item = new NoticeMsgRes.NoticeMsgItem();
                item.type = notice.type.ToString();
                item.palyerName = notice.playerName;
                item.desc = notice.value.ToString();
                response.msgItem.Add(item);
                seen = notice.seq;
            }
            _state.noticeSeen[machineId] = seen;
            return response;
        }

        public void userLog(UserLog request)
        {
            addKept(_state.userLogs, request);
        }

        /// <summary>
        /// Records an unpaid order and returns its id; no payment is taken or confirmed here.
        /// </summary>
        public RechargeOrderRes payOrder(RechargeOrderReq request)
        {
            Order order = new Order();
            order.created = DateTime.Now;
            order.orderId = order.created.ToString("yyyyMMddHHmmss") + _state.nextOrderSeq++.ToString("D6");
            order.machineId = request.machineId;
            order.playerName = request.playerId;
            order.payId = request.payId;
            order.feeName = request.feeName;
            order.amount = request.amount;
            order.channelId = request.channelId;
            order.status = 0;
            addKept(_state.orders, order);
            RechargeOrderRes response = new RechargeOrderRes();
            response.orderId = order.orderId;
            return response;
        }

        public ChannelVo queryChannel()
        {
            return _state.channel;
        }

        /// <summary>
        /// Starts the first season, and ends the current one when its time is up: the players who
        /// settled a race in it are ranked by score, the ranking is kept as the season's results and
        /// each ranked player gets one reward mail, claimable for one season length.
        /// </summary>
        public void checkSeason()
        {
            DateTime now = DateTime.Now;
            if (_state.season == null)
            {
                _state.season = newSeason(1, now);
                return;
            }
            if (now < _state.season.end)
            {
                return;
            }
            Season ended = _state.season;
            SeasonResult result = new SeasonResult();
            result.season = ended;
            result.rewardStart = now;
            result.rewardEnd = now + _seasonLength;
            List<PlayerRecord> ranked = ladder().Where(p => p.lastSettleSeason == ended.id).ToList();
            for (int i = 0; i < ranked.Count; i++)
            {
                int rank = i + 1;
                List<KeyValuePair<UserConstant.PropType, int>> award = rankAward(rank);
                SeasonEntry entry = new SeasonEntry();
                entry.rank = rank;
                entry.machineId = ranked[i].machineId;
                entry.playerId = ranked[i].playerId;
                entry.nickName = ranked[i].nikeName;
                entry.integral = ranked[i].integral;
                entry.items = string.Join(";", award.Select(a => (int)a.Key + ":" + a.Value));
                result.entries.Add(entry);

                Reward reward = new Reward();
                reward.rewardId = _state.nextRewardId++;
                reward.machineId = ranked[i].machineId;
                reward.season = ended.id;
                reward.desc = string.Format("第{0}赛季天梯第{1}名奖励", ended.id, rank);
                reward.items = string.Join("_", award.Select(a => (int)a.Key + ":" + a.Value));
                reward.expires = result.rewardEnd;
                _state.rewards.Add(reward);
            }
            _state.results.Add(result);
            // After a long pause the next season starts now rather than in the past.
            DateTime start = ended.end + _seasonLength > now ? ended.end : now;
            _state.season = newSeason(ended.id + 1, start);
        }

        /// <summary>
        /// The season award for a rank: gold falling by 200 a place from 2000 down to 200, and mod
        /// parts for the first three.
        /// </summary>
        public static List<KeyValuePair<UserConstant.PropType, int>> rankAward(int rank)
        {
            List<KeyValuePair<UserConstant.PropType, int>> award = new List<KeyValuePair<UserConstant.PropType, int>>();
            award.Add(new KeyValuePair<UserConstant.PropType, int>(UserConstant.PropType.GOLD, Math.Max(200, 2000 - 200 * (rank - 1))));
            if (rank <= 3)
            {
                award.Add(new KeyValuePair<UserConstant.PropType, int>(UserConstant.PropType.MOD, 10 * (4 - rank)));
            }
            return award;
        }

        private static string rewardDescription()
        {
            List<string> lines = new List<string>();
            for (int rank = 1; rank <= 3; rank++)
            {
                List<KeyValuePair<UserConstant.PropType, int>> award = rankAward(rank);
                lines.Add(string.Format("第{0}名: 金币{1} 改装件{2}", rank, award[0].Value, award[1].Value));
            }
            lines.Add(string.Format("第4-9名: 金币{0}-{1}", rankAward(4)[0].Value, rankAward(9)[0].Value));
            lines.Add(string.Format("其他参赛玩家: 金币{0}", rankAward(10)[0].Value));
            return string.Join("\n", lines);
        }

        private Season newSeason(int id, DateTime start)
        {
            Season season = new Season();
            season.id = id;
            season.start = start;
            season.end = start + _seasonLength;
            return season;
        }

        /// <summary>
        /// Players the ladder can show (those with a car status string), highest score first.
        /// </summary>
        private List<PlayerRecord> ladder()
        {
            return _state.players.Values.Where(p => !string.IsNullOrEmpty(p.carStatus) && !string.IsNullOrEmpty(p.nikeName))
                .OrderByDescending(p => p.integral).ThenBy(p => p.playerId).ToList();
        }

        private bool isNameTaken(string name, string machineId)
        {
            return _state.players.Values.Any(p => p.machineId != machineId && (p.nikeName == name || p.reservedName == name));
        }

        private static LadderSelectList.LadderSelectListItem selectItem(PlayerRecord model, string machineId, string name, int integral, int rank)
        {
            LadderSelectList.LadderSelectListItem item = new LadderSelectList.LadderSelectListItem();
            item.machineId = machineId;
            item.nikeName = name;
            item.integral = integral;
            item.carStatus = model.carStatus;
            item.grading = model.grading;
            item.level = model.level;
            item.licence = model.licence;
            item.portrait = model.portrait;
            item.prValue = model.prValue;
            item.status = model.status;
            item.rank = rank;
            return item;
        }

        private static void addKept<T>(List<T> list, T item)
        {
            list.Add(item);
            if (list.Count > LOGS_KEPT)
            {
                list.RemoveAt(0);
            }
        }
    }
}
