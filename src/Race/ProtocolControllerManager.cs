/*
 * Keeps one instance of each of five protocol controllers. init creates all five and then starts
 * the channel query. Until init runs, every property stays null. The file also declares four data
 * classes with no behaviour of their own.
 */
namespace Race {
    public class ProtocolControllerManager : Singleton<ProtocolControllerManager>
    {
        public LadderProtocolController _ladderProtocolController { get; private set; }
        public LoginProtocolController _loginProtocolController { get; private set; }
        public PayProtocolController _payProtocolController { get; private set; }
        public HeartProtocolController _heartProtocolController { get; private set; }
        public LogProtocolController _logProtocolController { get; private set; }

        public void init()
        {
            this._ladderProtocolController = new LadderProtocolController();
            this._loginProtocolController = new LoginProtocolController();
            this._payProtocolController = new PayProtocolController();
            this._heartProtocolController = new HeartProtocolController();
            this._logProtocolController = new LogProtocolController();
            // Runs after every controller is assigned, so _payProtocolController exists when the
            // query is sent.
            this._payProtocolController.queryChannel();
        }
    }

    public class BaseProtocolData
    {
        public BaseProtocolData()
        {

        }
        /// <summary>
        /// A plain settable value; nothing in these classes reads it.
        /// </summary>
        public HttpProtocolId HttpProtocolId { get; set; }

        //系统时间
        public long CurSystemeTimeMs { get; set; }

        public long SocketSessionId { get; set; }
    }


    public class BaseRequestProtocolData
    {
        public BaseRequestProtocolData()
        {

        }

    }


    public class BaseResponseProtocolData
    {
        public BaseResponseProtocolData()
        {

        }
    }

    public class HttpBaseData
    {
        public HttpBaseData()
        {
        }
    }

}
