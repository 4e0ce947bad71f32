/*
 * Prize triple of type, id and count, reused by several classes here.
 */
namespace Telrorex.Network
{
	public class PrizeData
	{
		public int prize_type;
		public int prize_id;
		public int prize_num;
	}
}
