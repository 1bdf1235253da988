/*
 * Stand-in for the game's server: listens on loopback only (http://127.0.0.1:PORT/, the port from
 * the first argument, else the environment variable RACE_SERVER_PORT, else 5217) and answers each
 * protocol id at the path the game uses for it (the last segment of HttpProtocolId's url, e.g.
 * /LOGIN). Requests are POSTs of the bare protobuf message and are answered with the protobuf
 * message the game reads for that id; QUERY_CHANNEL is a GET answered with ChannelVo JSON.
 * Requests are handled one at a time; RACE_SERVER_STATE names an optional JSON state file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using Race;

namespace GameServer
{
    public static class Program
    {
        public const int DEFAULT_PORT = 5217;
        public const string PORT_VARIABLE = "RACE_SERVER_PORT";
        public const string STATE_VARIABLE = "RACE_SERVER_STATE";

        private static ServerState _state;
        private static GameRules _rules;
        private static string _statePath;

        public static int Main(string[] args)
        {
            int port;
            string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable(PORT_VARIABLE);
            if (string.IsNullOrEmpty(portText))
            {
                port = DEFAULT_PORT;
            }
            else if (!int.TryParse(portText, out port) || port <= 0 || port > 65535)
            {
                Console.Error.WriteLine("bad port: " + portText);
                return 2;
            }
            _statePath = Environment.GetEnvironmentVariable(STATE_VARIABLE);
            _state = ServerState.load(_statePath);
            _rules = new GameRules(_state);
            _rules.checkSeason();
            _state.save(_statePath);

            Dictionary<string, ProtocolId> routes = new Dictionary<string, ProtocolId>();
            foreach (ProtocolId pid in Enum.GetValues(typeof(ProtocolId)))
            {
                string url = HttpProtocolId.getURL(pid);
                routes["/" + url.Substring(url.LastIndexOf('/') + 1)] = pid;
            }

            string prefix = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("listening on " + prefix);
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    handle(context, routes);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(context.Request.Url.AbsolutePath + ": " + e.Message);
                    reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
                }
            }
            return 0;
        }

        private static void handle(HttpListenerContext context, Dictionary<string, ProtocolId> routes)
        {
            HttpListenerRequest request = context.Request;
            ProtocolId pid;
            if (!routes.TryGetValue(request.Url.AbsolutePath, out pid))
            {
                reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("unknown protocol"));
                return;
            }
            if (pid == ProtocolId.QUERY_CHANNEL)
            {
                Console.WriteLine(pid);
                reply(context, 200, "application/json", JsonSerializer.SerializeToUtf8Bytes(_rules.queryChannel()));
                return;
            }
            if (request.HttpMethod != "POST")
            {
                reply(context, 405, "text/plain", Encoding.UTF8.GetBytes("POST expected"));
                return;
            }
            byte[] body;
            using (MemoryStream stream = new MemoryStream())
            {
                request.InputStream.CopyTo(stream);
                body = stream.ToArray();
            }
            object answer = answerFor(pid, body);
            Console.WriteLine(pid + " (" + body.Length + " bytes in)");
            _state.save(_statePath);
            byte[] bytes = answer == null ? new byte[0] : HttpRequest.getByte(answer);
            reply(context, 200, "application/octet-stream", bytes);
        }

        /// <summary>
        /// Reads the request message of the protocol id and returns the reply message (null for an
        /// empty body).
        /// </summary>
        private static object answerFor(ProtocolId pid, byte[] body)
        {
            switch (pid)
            {
                case ProtocolId.LOGIN:
                    return _rules.login(read<LoginLogRequest>(body));
                case ProtocolId.PLAYERS_NICK_NAME:
                    return _rules.nickName(read<NickNameRequest>(body));
                case ProtocolId.PLAYERS_ARCHIVE:
                    return _rules.archive(read<PlayerActiveRequest>(body));
                case ProtocolId.LADDER_TOP:
                    return _rules.ladderTop(read<LadderTopListRequest>(body));
                case ProtocolId.RANK_SETTLE:
                    return _rules.rankSettle(read<LadderClearingRequest>(body));
                case ProtocolId.MATH_OPPONENT:
                    return _rules.matchOpponent(read<LadderSelect>(body));
                case ProtocolId.AWARD_CHECK:
                    return _rules.awardCheck(read<RewardReq>(body));
                case ProtocolId.AWARD_CONFIRM:
                    return _rules.awardConfirm(read<RewardConfirmReq>(body));
                case ProtocolId.AWARD_SEASON:
                    return _rules.awardSeason(read<SeasonConfigReq>(body));
                case ProtocolId.SEASON_RESULTS:
                    return _rules.seasonResults(read<SeasonResultReq>(body));
                case ProtocolId.MARQUEE:
                    // The heartbeat sends NoticeMsgReq, the test button RewardReq; both carry the machine id as field 1.
                    return _rules.marquee(read<NoticeMsgReq>(body));
                case ProtocolId.USERLOG:
                    _rules.userLog(read<UserLog>(body));
                    return null;
                case ProtocolId.PAY_ORDER:
                    return _rules.payOrder(read<RechargeOrderReq>(body));
                default:
                    throw new InvalidOperationException("no answer for " + pid);
            }
        }

        private static T read<T>(byte[] body)
        {
            using (MemoryStream stream = new MemoryStream(body))
            {
                return ProtoBuf.Serializer.Deserialize<T>(stream);
            }
        }

        private static void reply(HttpListenerContext context, int status, string contentType, byte[] bytes)
        {
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
