/*
 * Indexed order with a message, a clear flag and its OrderCharacterData.
 */
namespace Telrorex.Network
{
	public class PickupOrderData
	{
		public int index;
		public string message;
		public int clear_flg;
		public OrderCharacterData order_character_data;
	}
}
