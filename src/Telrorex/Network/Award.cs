/*
 * Plain data holder pairing an id with a tap effect code and its string parameter.
 */
namespace Telrorex.Network
{
	public class Award
	{
		public int id;
		public int tap_effect;
		public string tap_param;
	}
}
