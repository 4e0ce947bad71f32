/*
 * Lineup entry whose name and desc are ints, while rate is a string.
 */
namespace Telrorex.Network
{
	public class GachaLineup
	{
		public int prize_type;
		public int prize_id;
		public int rarity;
		public int name;
		public int desc;
		public string rate;
	}
}
