/*
 * Item with base and own ids, price and default price, sale flag, free tickets, name and
 * description.
 */
namespace Telrorex.Network
{
	public class PuzzleItemData
	{
		public int base_puzzle_item_id;
		public int puzzle_item_id;
		public int price;
		public int default_price;
		public int sale_flg;
		public int have_free_ticket_num;
		public string name;
		public string description;
	}
}
