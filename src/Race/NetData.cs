/*
 * Holds one server url string, set once at construction.
 */
namespace Race
{
	public class NetData
	{
		public string _url;
		
		public NetData(string url)
		{
			_url = url;
		}
	}
}
