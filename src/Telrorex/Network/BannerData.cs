/*
 * Plain data holder with a path, an int type and action code, and a string param.
 */
namespace Telrorex.Network
{
	public class BannerData
	{
		public string path;
		public int type;
		public int action;
		public string param;
	}
}
