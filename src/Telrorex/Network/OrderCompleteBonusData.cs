/*
 * Bonus message with a clear flag and a prize type, id and count.
 */
namespace Telrorex.Network
{
	public class OrderCompleteBonusData
	{
		public string message;
		public int clear_flg;
		public int prize_type;
		public int prize_id;
		public int prize_num;
	}
}
