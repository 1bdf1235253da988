/*
 * The game's HTTP link to its server. A request's protobuf bytes are POSTed (a request without a
 * message is a GET) to HttpProtocolId's url for its protocol id on a background task; the reply is
 * queued and handed to _responseDelegate from update(), on the main thread, so every protocol
 * controller sees it there. The environment variable RACE_SERVER_URL, when set, replaces the
 * server address: the request then goes to that base url plus the protocol's path.
 * sendRequest shows and hides the wait view as the request's flags say; sendRequestBackground never
 * touches the UI. A request that fails (no connection, a timeout or an error status) gets no reply:
 * a foreground blocking request takes down its wait view and shows the "no network" tip, a
 * background one is only logged.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace Race
{
    public class Http
    {
        public const string SERVER_URL_VARIABLE = "RACE_SERVER_URL";

        /// <summary>
        /// Seconds before a request that got no reply counts as failed.
        /// </summary>
        public const int TIMEOUT_SECONDS = 10;

        public delegate void _response(HttpResponse response);

        /// <summary>
        /// Every protocol controller adds its handler here; each reply goes to all of them.
        /// </summary>
        public _response _responseDelegate;

        private HttpClient _client;

        /// <summary>
        /// Requests whose answer (or failure) has come back and waits for update().
        /// </summary>
        private readonly Queue<Exchange> _doneQueue = new Queue<Exchange>();

        private readonly object _lock = new object();

        private class Exchange
        {
            public HttpRequest _request;
            public bool _isBackground;
            public bool _isWaitShown;
            public byte[] _reply;
            public string _error;
        }

        public void init()
        {
            _client = new HttpClient();
            _client.Timeout = TimeSpan.FromSeconds(TIMEOUT_SECONDS);
        }

        /// <summary>
        /// Called every frame: hands each finished request to the game, oldest first.
        /// </summary>
        public void update()
        {
            while (true)
            {
                Exchange exchange;
                lock (_lock)
                {
                    if (_doneQueue.Count == 0)
                    {
                        return;
                    }
                    exchange = _doneQueue.Dequeue();
                }
                if (exchange._error == null)
                {
                    onReply(exchange);
                }
                else
                {
                    onFail(exchange);
                }
            }
        }

        public void sendRequest(HttpRequest request)
        {
            send(request, false);
        }

        public void sendRequestBackground(HttpRequest request)
        {
            send(request, true);
        }

        private void send(HttpRequest request, bool isBackground)
        {
            Exchange exchange = new Exchange();
            exchange._request = request;
            exchange._isBackground = isBackground;
            exchange._isWaitShown = !isBackground && request._isBlock && request._isBlockStartOpera;
            if (exchange._isWaitShown)
            {
                Singleton<CommonViewManager>.Instance.showWaitView(true);
            }
            // The message is read here, on the main thread, before the game can change it.
            byte[] body = request._type == HttpRequestType.POST ? HttpRequest.getByte(request._po) : null;
            string url = getURL(request._protocoId);
            Task.Run(() => exchangeAsync(exchange, url, body));
        }

        private async Task exchangeAsync(Exchange exchange, string url, byte[] body)
        {
            try
            {
                HttpResponseMessage reply;
                if (body == null)
                {
                    reply = await _client.GetAsync(url);
                }
                else
                {
                    ByteArrayContent content = new ByteArrayContent(body);
                    content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                    reply = await _client.PostAsync(url, content);
                }
                using (reply)
                {
                    if (reply.IsSuccessStatusCode)
                    {
                        exchange._reply = await reply.Content.ReadAsByteArrayAsync();
                    }
                    else
                    {
                        exchange._error = "status " + (int)reply.StatusCode;
                    }
                }
            }
            catch (Exception e)
            {
                exchange._error = e.Message;
            }
            lock (_lock)
            {
                _doneQueue.Enqueue(exchange);
            }
        }

        private void onReply(Exchange exchange)
        {
            HttpRequest request = exchange._request;
            if (!exchange._isBackground && request._isBlock && request._isBlockEndOpera)
            {
                Singleton<CommonViewManager>.Instance.showWaitView(false);
            }
            HttpResponse response = HttpResponse.createResponse(request._protocoId, exchange._reply);
            response._request = request;
            if (_responseDelegate != null)
            {
                _responseDelegate(response);
            }
        }

        private void onFail(Exchange exchange)
        {
            HttpRequest request = exchange._request;
            Debug.Log("http " + request._protocoId + " failed: " + exchange._error);
            if (exchange._isBackground)
            {
                return;
            }
            if (exchange._isWaitShown)
            {
                Singleton<CommonViewManager>.Instance.showWaitView(false);
            }
            if (request._isBlock)
            {
                Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[CommonDao.NOT_NETWORK]);
            }
        }

        /// <summary>
        /// HttpProtocolId's url, or, when RACE_SERVER_URL is set, that base url followed by the
        /// protocol's path (the last segment of HttpProtocolId's url).
        /// </summary>
        private static string getURL(ProtocolId pid)
        {
            string url = HttpProtocolId.getURL(pid);
            string serverUrl = Environment.GetEnvironmentVariable(SERVER_URL_VARIABLE);
            if (string.IsNullOrEmpty(serverUrl))
            {
                return url;
            }
            return serverUrl.TrimEnd('/') + "/" + url.Substring(url.LastIndexOf('/') + 1);
        }
    }
}
