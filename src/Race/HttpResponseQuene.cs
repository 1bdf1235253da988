/*
 * Collects HTTP replies through addRespond and, on each update call, drains the whole list so it
 * is left empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
	public class HttpResponseQuene
	{

		//http回包队列
		private List<HttpResponse> _responseList;

		public HttpResponseQuene ()
		{
			_responseList = new List<HttpResponse> ();
		}
		
		public void addRespond (HttpResponse respond)
		{
			_responseList.Add (respond);
		}

		/// <summary>
		/// 每帧更新，反序清空回包队列
		/// </summary>
		public void update()
		{
			if (_responseList.Count > 0) {
				// Walking from the end keeps each removal from shifting entries still to be
				// visited.
				for (int i = _responseList.Count - 1; i >= 0; i--) {
					HttpResponse response = _responseList [i];
					_responseList.Remove (response);
				}
			}
		}
	}
}
