/*
 * High and previous scores, previous and current rankings, two indices, and columns of ranking
 * rows.
 */
namespace Telrorex.Network
{
	public class RankingTable
	{
		public long high_score;
		public long before_score;
		public int before_ranking;
		public int now_ranking;
		public int user_index;
		public int before_index;
		/// <summary>
		/// The seven ranking_tbl_ arrays are separate fields, and nothing here checks that their
		/// lengths match.
		/// </summary>
		public int[] ranking_tbl_user_id;
		public long[] ranking_tbl_score;
		public int[] ranking_tbl_ranking;
		public string[] ranking_tbl_name;
		public int[] ranking_tbl_use_character_id;
		public int[] ranking_tbl_set_award_id;
		public int[] ranking_tbl_time_till_present;
	}
}
