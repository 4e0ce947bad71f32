/*
 * Play statistics counters, each an int: combo, misses, fever, skill use and item uses.
 */
namespace Telrorex.Network
{
	public class GamePlayData
	{
		public int max_comboo;
		public int miss_match;
		public int fever;
		public int use_skill;
		public int sp_match;
		public int user_timeplus;
		public int use_magnet;
		public int use_pinball;
	}
}
