/*
 * Friend entry with name, character, access time, two countdowns, invite id and score.
 */
namespace Telrorex.Network
{
	public class FriendData
	{
		public int user_id;
		public string name;
		public int use_character_id;
		public int last_access;
		public int time_till_present;
		public int time_till_onedari;
		public int new_flg;
		public string invite_id;
		/// <summary>
		/// score is a long, while the time fields are ints.
		/// </summary>
		public long score;
	}
}
