/*
 * Shop item: id, name, price, new flag and the PrizeData it carries.
 */
namespace Telrorex.Network
{
	public class PointShopItemData
	{
		public int shop_item_id;
		public string item_name;
		public int price;
		public int new_item_flg;
		public PrizeData prize_data;
	}
}
