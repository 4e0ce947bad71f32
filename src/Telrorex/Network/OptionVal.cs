/*
 * Generic pair of an int type and an int value.
 */
namespace Telrorex.Network
{
	public class OptionVal
	{
		public int type;
		public int val;
	}
}
