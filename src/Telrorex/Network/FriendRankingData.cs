/*
 * Friend ranking row: user, name, character, long score and time until present.
 */
namespace Telrorex.Network
{
	public class FriendRankingData
	{
		public int user_id;
		public string name;
		public int use_character_id;
		public long score;
		public int time_till_present;
	}
}
