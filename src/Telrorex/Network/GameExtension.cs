/*
 * Weekly high score, extension score and cp, and three bonus percentages.
 */
namespace Telrorex.Network
{
	public class GameExtension
	{
		/// <summary>
		/// Scores are longs, while cp and the percentages are ints.
		/// </summary>
		public long weekly_high_score;
		public long extension_score;
		public int extension_cp;
		public int bonus_score_percent;
		public int level_bonus_percent;
		public int item_bonus_percent;
	}
}
