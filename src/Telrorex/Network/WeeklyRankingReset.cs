namespace Telrorex.Network
{
	public class WeeklyRankingReset
	{
		/// <summary>
		/// Weekly reset result with reward fields and a separate bonus tied to bonus_high_score.
		/// </summary>
		public int reset;
		public int ranking;
		public long score;
		public int reward_type;
		public int reward_sub;
		public int reward_num;
		public long bonus_high_score;
		public int bonus_type;
		public int bonus_sub;
		public int bonus_num;
	}
}
