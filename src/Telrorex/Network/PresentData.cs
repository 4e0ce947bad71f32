/*
 * Present entry with a long uid, prize type, id and count, title, date string, onedari flag,
 * remaining time and a time bonus.
 */
namespace Telrorex.Network
{
	public class PresentData
	{
		public long uid;
		public int prize_type;
		public int prize_id;
		public int prize_num;
		public string title;
		public string date;
		public int is_onedari;
		public long remain_time;
		public PresentTimeBonus time_bonus;
	}
}
