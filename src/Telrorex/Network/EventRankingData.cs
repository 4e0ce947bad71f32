/*
 * One ranking row: rank, user id, character, name and point total.
 */
namespace Telrorex.Network
{
	public class EventRankingData
	{
		public int rank;
		public int user_id;
		public int chara;
		public string name;
		public int point;
	}
}
