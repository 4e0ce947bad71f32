/*
 * Indexed order entry: message, clear flag, count and count type, and a prize type, id and count.
 */
namespace Telrorex.Network
{
	public class OrderData
	{
		public int index;
		public string message;
		public int clear_flg;
		public int count;
		public int count_type;
		public int prize_type;
		public int prize_id;
		public int prize_num;
	}
}
