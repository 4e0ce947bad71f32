/*
 * Rule category, text, target score and user name, success flag and prize data.
 */
namespace Telrorex.Network
{
	public class HirobaPlayResult
	{
		public int rule_category;
		public string text;
		public long target_score;
		public string target_user_name;
		public int is_success;
		public PrizeData prize_data;
	}
}
