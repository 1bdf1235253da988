/*
 * One request to the game server: the protocol id, the protobuf message to send (none for
 * QUERY_CHANNEL, which is fetched with GET) and the wait-view flags. _isBlock switches the wait
 * view on at all; _isBlockStartOpera shows it when the request goes out and _isBlockEndOpera hides
 * it when the reply comes back. A request may be sent again (the heartbeat resends its own).
 */
using System.IO;

namespace Race
{
    public class HttpRequest
    {
        public ProtocolId _protocoId;

        /// <summary>
        /// The protobuf message sent as the body; null for a request without a body.
        /// </summary>
        public object _po;

        public HttpRequestType _type;

        public bool _isBlock = true;

        public bool _isBlockStartOpera = true;

        public bool _isBlockEndOpera = true;

        public static HttpRequest createRequest(ProtocolId pid)
        {
            HttpRequest request = new HttpRequest();
            request._protocoId = pid;
            request._type = HttpRequestType.GET;
            return request;
        }

        public static HttpRequest createRequest(ProtocolId pid, object protoMsg)
        {
            HttpRequest request = new HttpRequest();
            request._protocoId = pid;
            request._po = protoMsg;
            request._type = HttpRequestType.POST;
            return request;
        }

        /// <summary>
        /// Serializes a protobuf message to its wire bytes.
        /// </summary>
        public static byte[] getByte(object protoMsg)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                ProtoBuf.Serializer.NonGeneric.Serialize(stream, protoMsg);
                return stream.ToArray();
            }
        }
    }
}
