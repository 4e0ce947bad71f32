/*
 * Play and box ids, base and current medal counts, and two open flags.
 */
namespace Telrorex.Network
{
	public class MedalBoxData
	{
		public int play_id;
		public int box_id;
		public int base_medal_num;
		public int medal_num;
		public int open_flg;
		public int open_now_flg;
	}
}
