/*
 * Holds an int enable flag and an int remaining time, with no logic.
 */
namespace Telrorex.Network
{
	public class BoostData
	{
		public int enable;
		public int remain_time;
	}
}
