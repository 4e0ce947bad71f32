/*
 * Enable flag, next clear point, current point and the list of clear levels.
 */
namespace Telrorex.Network
{
	public class FriendRankingEventData
	{
		public int is_enable;
		public int next_clear_point;
		public int point;
		public FriendRankingEventClearData[] clear_level_list;
	}
}
