/*
 * Player profile with level, leader character, invite id, high score, play stats and two ranking
 * histories.
 */
namespace Telrorex.Network
{
	public class PersonalData
	{
		public int player_level;
		public int leader_character_id;
		public int leader_character_level;
		public string invite_id;
		public long high_score;
		public int play_count;
		public int max_combo;
		public int have_character_num;
		public int clear_mission_num;
		/// <summary>
		/// The weekly and rival histories share the RankingHistory shape.
		/// </summary>
		public RankingHistory[] weekly_ranking_history;
		public RankingHistory[] rival_ranking_history;
	}
}
