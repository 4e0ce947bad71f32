/*
 * Rule category with a long target score and text; no logic.
 */
namespace Telrorex.Network
{
	public class HirobaStatus
	{
		public int rule_category;
		public long target_score;
		public string text;
	}
}
