/*
 * Base for protocol controllers: constructing one subscribes its virtual httpResponseDelegate to
 * the shared Http response event, so subclasses only override the handler.
 */
using UnityEngine;

namespace Race
{
	public class BaseProtocolController :LoopBaseObject
	{
		public BaseProtocolController()
		{
			init();
		}

		private void init()
		{
	        // Needs NetworkManager.init to have run first, or _http is null and this throws.
	        Singleton<NetworkManager>.Instance._http._responseDelegate += new Http._response(httpResponseDelegate);
		}

		/// <summary>
		/// 处理http响应,子类初始化后监听
		/// </summary>
		/// <param name="response"> HTTP响应s</param>
		public virtual void httpResponseDelegate(HttpResponse response)
		{

		}

		private void destroy()
		{
			// Removal matches because a delegate built from the same method and instance compares
			// equal.
			Singleton<NetworkManager>.Instance._http._responseDelegate -= new Http._response(httpResponseDelegate);
		}
	}
}
