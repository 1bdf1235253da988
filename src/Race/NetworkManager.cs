/*
 * Singleton that owns the Http instance; init must run before update does anything, because update
 * skips when _http is null.
 */
using UnityEngine;

namespace Race
{
    public class NetworkManager : Singleton<NetworkManager> {
		public NetworkManager()
		{
		}

        public void init()
        {
            _http = new Http();
            _http.init();
        }

		public Http _http { get; private set; }

		/// <summary>
		/// 每帧更新
		/// </summary>
		public void update ()
		{
			if (_http != null) {
				_http.update ();
			}
		}
	}
}
