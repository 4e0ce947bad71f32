/*
 * Links an order character id and info text to a single OrderData entry.
 */
namespace Telrorex.Network
{
	public class ClearSubMissionData
	{
		public int order_character_id;
		public string info;
		public OrderData order_data;
	}
}
