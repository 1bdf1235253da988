/*
 * Heartbeat controller that builds one marquee request with the device id at construction, then
 * resends every request in its list each CD seconds while the network is reachable. Sends go
 * through sendRequestBackground with both block flags cleared. Marquee replies are deserialized
 * and handed to the ladder business object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Race
{
    public class HeartProtocolController : BaseProtocolController
    {
        /// <summary>
        /// 发送心跳包间隔
        /// </summary>
		public const float CD = 300;
        /// <summary>
        /// Starts at 0, so the first reachable frame with a positive deltaTime drives it below zero
        /// and sends at once.
        /// </summary>
        public float _timer;
		/// <summary>
		/// 心跳请求列表
		/// </summary>
		public List<HttpRequest> _httpRequestLs= new List<HttpRequest>();

        public HeartProtocolController()
        {
            //心跳
			NoticeMsgReq proto = new NoticeMsgReq();
			proto.machineId =Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();

			HttpRequest request = HttpRequest.createRequest(ProtocolId.MARQUEE, proto);
			request._isBlockEndOpera=false;
			request._isBlockStartOpera = false;

			_httpRequestLs.Add(request);
        }

		/// <summary>
		/// 处理http响应
		/// </summary>
		/// <param name="response"> HTTP响应s</param>
		public override void httpResponseDelegate(HttpResponse response)
		{
			// Every controller receives every response, so replies for other protocol ids are
			// ignored here.
			if(response._protocoId == ProtocolId.MARQUEE)
			{
				NoticeMsgRes res = response.deserialize<NoticeMsgRes>();
				D.c("跑马灯下行!总数条数："+res.msgItem.Count);
				Singleton<BusinessManager>.Instance._ladderProtocalBiz.updateMarquee(res);	
			}
		}
		
		/// <summary>
		/// 每帧更新
		/// </summary>
		public override void onUpdate()
		{
			base.onUpdate ();

			// While offline the countdown pauses rather than running down.
			if(Application.internetReachability != NetworkReachability.NotReachable){

				_timer -= Time.deltaTime;

				if (_timer < 0)
				{
					D.c("心跳上行");
					for(int i=0;i<_httpRequestLs.Count;i++)
					{
						Singleton<NetworkManager>.Instance._http.sendRequestBackground(_httpRequestLs[i]);
					}
						
					// Example: after a send, 300 seconds of reachable frames pass before the next
					// one.
					_timer = CD;
				}
			}
		}	
	}
}
