namespace Telrorex.Network
{
	/// <summary>
	/// Score breakdown: score, high score, current score, item, level and room-item bonuses, and
	/// their percentages.
	/// </summary>
	public class ScoreData
	{
		/// <summary>
		/// update_high_score is an int flag, not a bool.
		/// </summary>
		public int update_high_score;
		public long score;
		public long high_score;
		public int score_item_bonus;
		public int score_lv_bonus;
		public int score_room_item_bonus;
		public long score_current;
		public int lv_bonus_percent;
		public int item_bonus_percent;
		public int room_item_bonus_percent;
	}
}
