/*
 * Stand-in for the game's server: what the server remembers. Players (keyed by machine id) with the
 * archive and car status string they sent, the current season, the results of settled seasons,
 * the season rewards handed out and claimed, marquee notices, logins, race logs and pay orders.
 * Held in memory; when the environment variable RACE_SERVER_STATE names a file, the state is read
 * from it at start and written back after every request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
    public class PlayerRecord
    {
        public string machineId;
        public int playerId;
        /// <summary>Name accepted by PLAYERS_NICK_NAME, held until the archive stores it.</summary>
        public string reservedName;
        public bool archived;
        public string channelId;
        public string nikeName;
        public string carStatus;
        public int grading;
        public int integral;
        public int level;
        public int licence;
        public int portrait;
        public int prValue;
        public int status;
        /// <summary>Season id of the last RANK_SETTLE; only players who raced in a season are ranked at its end.</summary>
        public int lastSettleSeason;
        public int settleCount;
        public int loginCount;
        public string lastLoginTime;
    }

    public class Season
    {
        public int id;
        public DateTime start;
        public DateTime end;
    }

    public class SeasonEntry
    {
        public int rank;
        public string machineId;
        public int playerId;
        public string nickName;
        public int integral;
        /// <summary>"propType:count" pairs joined by ';', as the season list shows them.</summary>
        public string items;
    }

    public class SeasonResult
    {
        public Season season;
        public DateTime rewardStart;
        public DateTime rewardEnd;
        public List<SeasonEntry> entries = new List<SeasonEntry>();
    }

    public class Reward
    {
        public int rewardId;
        public string machineId;
        public int season;
        public string desc;
        /// <summary>"propType:count" pairs joined by '_', as the mail reads them.</summary>
        public string items;
        public DateTime expires;
        public bool claimed;
    }

    public class Notice
    {
        public int seq;
        /// <summary>MarqueeType number: 1 grade rise, 2 login, 3 purchase.</summary>
        public int type;
        public string playerName;
        public int value;
    }

    public class Order
    {
        public string orderId;
        public string machineId;
        public string playerName;
        public string payId;
        public string feeName;
        public int amount;
        public int channelId;
        public DateTime created;
        /// <summary>0 = unpaid; nothing here ever marks an order paid.</summary>
        public int status;
    }

    public class ServerState
    {
        public Dictionary<string, PlayerRecord> players = new Dictionary<string, PlayerRecord>();
        public Season season;
        public List<SeasonResult> results = new List<SeasonResult>();
        public List<Reward> rewards = new List<Reward>();
        public List<Notice> notices = new List<Notice>();
        /// <summary>Highest notice seq each machine has been sent.</summary>
        public Dictionary<string, int> noticeSeen = new Dictionary<string, int>();
        public List<Race.LoginLogRequest> logins = new List<Race.LoginLogRequest>();
        public List<Race.UserLog> userLogs = new List<Race.UserLog>();
        public List<Order> orders = new List<Order>();
        /// <summary>Channel configuration served by QUERY_CHANNEL; empty lists unless edited in the state file.</summary>
        public Race.ChannelVo channel = new Race.ChannelVo();
        public int nextPlayerId = 1;
        public int nextRewardId = 1;
        public int nextNoticeSeq = 1;
        public int nextOrderSeq = 1;

        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public static ServerState load(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return new ServerState();
            }
            return JsonSerializer.Deserialize<ServerState>(File.ReadAllText(path), _options) ?? new ServerState();
        }

        public void save(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(this, _options));
            File.Move(temp, path, true);
        }

        public PlayerRecord getOrAddPlayer(string machineId)
        {
            PlayerRecord record;
            if (!players.TryGetValue(machineId, out record))
            {
                record = new PlayerRecord();
                record.machineId = machineId;
                record.playerId = nextPlayerId++;
                players.Add(machineId, record);
            }
            return record;
        }

        public void addNotice(int type, string playerName, int value)
        {
            Notice notice = new Notice();
            notice.seq = nextNoticeSeq++;
            notice.type = type;
            notice.playerName = playerName;
            notice.value = value;
            notices.Add(notice);
            if (notices.Count > GameRules.NOTICES_KEPT)
            {
                notices.RemoveAt(0);
            }
        }
    }
}
