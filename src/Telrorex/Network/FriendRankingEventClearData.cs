/*
 * One clear level with its point threshold and the attached prize type, id and count.
 */
namespace Telrorex.Network
{
	public class FriendRankingEventClearData
	{
		public int level;
		public int clear_point;
		public int point;
		public int prize_type;
		public int prize_id;
		public int prize_num;
	}
}
