/*
 * Sale flag, long remaining time, and a prize type, id and count.
 */
namespace Telrorex.Network
{
	public class PresentTimeBonus
	{
		public int sale_flg;
		public long remain_time;
		public int prize_type;
		public int prize_id;
		public int prize_num;
	}
}
