namespace Telrorex.Network
{
	public class UrlData
	{
		/// <summary>
		/// Named URL: a name string and a url string.
		/// </summary>
		public string name;
		public string url;
	}
}
