namespace Telrorex.Network
{
	/// <summary>
	/// Reset flag, ranking, long score, and a reward type, sub and count.
	/// </summary>
	public class RivalRankingReset
	{
		public int reset;
		public int ranking;
		public long score;
		public int reward_type;
		public int reward_sub;
		public int reward_num;
	}
}
