/*
 * Month and week names with a rank and a long score.
 */
namespace Telrorex.Network
{
	public class RankingHistory
	{
		public string name_month;
		public string name_week;
		public int rank;
		public long score;
	}
}
