/*
 * Pairs one PrizeData with an int is_mark flag and has no behavior.
 */
namespace Telrorex.Network
{
	public class BonusItem
	{
		public PrizeData prize;
		public int is_mark;
	}
}
