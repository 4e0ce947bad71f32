/*
 * Wraps a single PrizeData in its prize field.
 */
namespace Telrorex.Network
{
	public class RewardData
	{
		public PrizeData prize;
	}
}
