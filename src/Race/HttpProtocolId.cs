/*
 * Builds a request address for a protocol id: QUERY_CHANNEL returns its description alone, every
 * other id gets the base url prefixed.
 */
using UnityEngine;

namespace Race
{
	public class HttpProtocolId
	{	
		private const string url = "http://api.example:5054/ChallengeCarServer/";

		public HttpProtocolId()
		{}

		public static string getURL(ProtocolId pid)
		{
			if(pid == ProtocolId.QUERY_CHANNEL)
			{
				return  EunmAtrribute.GetDescribe(pid);
			}
			
			return   url + EunmAtrribute.GetDescribe(pid);
		}
	}
}
