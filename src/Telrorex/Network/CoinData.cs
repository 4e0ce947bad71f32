/*
 * Coin amount plus friend bonus and item bonus figures, all stored as ints.
 */
namespace Telrorex.Network
{
	public class CoinData
	{
		public int coin;
		public int friend_bonus;
		public int friend_bonus_percent;
		public int is_coin_item_bonus;
		public int item_bonus_rate;
	}
}
