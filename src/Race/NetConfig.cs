/*
 * Each call builds a new dictionary with a single NetData for Channel.TEST; Add would throw on a
 * repeated key.
 */
using System.Collections.Generic;

namespace Race
{
	public static class NetConfig 
	{
		public const string DEVELOP_URL = "";

		public static Dictionary<Channel, NetData>  getNetConfig()
		{
			Dictionary<Channel, NetData> dic = new Dictionary<Channel, NetData>();

			dic.Add(Channel.TEST,            new NetData(""));	

			return dic;
		}
	}
}
