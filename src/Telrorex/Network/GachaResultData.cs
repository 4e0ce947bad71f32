/*
 * Result of one draw: character, new flag, skill level and exp, rarity, prize and its name and
 * description.
 */
namespace Telrorex.Network
{
	public class GachaResultData
	{
		public int character_id;
		public int new_flg;
		public int skill_lv;
		public int skill_exp;
		/// <summary>
		/// The old_ fields and skill_old hold the earlier values paired with skill_lv, skill_exp,
		/// exp_percent and skill.
		/// </summary>
		public int old_skill_lv;
		public int old_skill_exp;
		public SkillStatus skill;
		public SkillStatus skill_old;
		public SkillExpBase[] skill_exp_base_list;
		public int exp_percent;
		public int old_exp_percent;
		public int rarity;
		public PrizeData prize;
		public string prize_name;
		public string prize_description;
	}
}
