/*
 * Mission record with identity, text, lock, clear and complete flags, progress value against
 * clear_value, prize and remaining time.
 */
namespace Telrorex.Network
{
	public class MissionData
	{
		public int id;
		public int event_type;
		public string title;
		public string message;
		public int count_type;
		public int level;
		public int is_lock;
		public int is_clear;
		public int is_complete;
		public int value;
		public int clear_value;
		public int character_id;
		/// <summary>
		/// remain_time_milli is a long, unlike the int fields around it.
		/// </summary>
		public long remain_time_milli;
		public int prize_type;
		public int prize_id;
		public int prize_num;
		public int sale_flg;
		public int poster_id;
	}
}
