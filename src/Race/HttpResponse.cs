/*
 * A reply from the game server: the protocol id of the request it answers, that request, and the
 * body bytes, read back either as a protobuf message or as JSON.
 */
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Race
{
    public class HttpResponse
    {
        public ProtocolId _protocoId;

        /// <summary>
        /// The request this reply answers; null for a reply built locally (test mode).
        /// </summary>
        public HttpRequest _request;

        private byte[] _body;

        public static HttpResponse createResponse(ProtocolId pid, byte[] body)
        {
            HttpResponse response = new HttpResponse();
            response._protocoId = pid;
            response._body = body ?? new byte[0];
            return response;
        }

        /// <summary>
        /// Reads the body as a protobuf message; an empty body gives a message with every field at
        /// its default.
        /// </summary>
        public T deserialize<T>()
        {
            using (MemoryStream stream = new MemoryStream(_body))
            {
                return ProtoBuf.Serializer.Deserialize<T>(stream);
            }
        }

        public T deserializeJson<T>()
        {
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(_body));
        }
    }
}
