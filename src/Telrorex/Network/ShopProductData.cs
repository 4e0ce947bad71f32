namespace Telrorex.Network
{
	/// <summary>
	/// Product with cp price, prize type, id and count split into base and bonus counts, sale flag,
	/// bonus percent and message.
	/// </summary>
	public class ShopProductData
	{
		public int product_id;
		public int price_cp;
		public int prize_type;
		public int prize_id;
		public int prize_num;
		/// <summary>
		/// prize_base_num and prize_bonus_num sit beside prize_num, and this class does not compute
		/// one from the others.
		/// </summary>
		public int prize_base_num;
		public int prize_bonus_num;
		public int sale_flg;
		public int bonus_percent;
		public string sales_msg;
	}
}
