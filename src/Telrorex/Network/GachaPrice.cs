/*
 * One price option: count, coin and cp prices with their defaults, sale text, free tickets and
 * enable state.
 */
namespace Telrorex.Network
{
	public class GachaPrice
	{
		public int gacha_id;
		public int count;
		public int price_coin;
		public int price_cp;
		public int default_price_coin;
		public int default_price_cp;
		public string sale_message;
		public int have_free_ticket_num;
		public int enable;
		/// <summary>
		/// disable_cause is a plain int code, and its values are not defined here.
		/// </summary>
		public int disable_cause;
		public int step;
	}
}
