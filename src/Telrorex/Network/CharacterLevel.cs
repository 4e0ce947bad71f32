/*
 * Snapshot of a character's level, experience and score before and after a change, with the level
 * cap, max level and two bonus values.
 */
namespace Telrorex.Network
{
	public class CharacterLevel
	{
		public int character_id;
		public int possess;
		public int select;
		public int erase;
		/// <summary>
		/// Each before_ field has a matching after_ field: level, exp, need_exp, score and
		/// total_exp.
		/// </summary>
		public int before_level;
		public int before_exp;
		public int before_need_exp;
		public int before_score;
		public int before_total_exp;
		public int after_level;
		public int after_exp;
		public int after_need_exp;
		public int after_score;
		public int after_total_exp;
		public int max_level;
		public CharaLevelCap level_cap;
		public int cast_exp_up;
		public int piece_score_up;
	}
}
