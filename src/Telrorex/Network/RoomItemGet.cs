namespace Telrorex.Network
{
	/// <summary>
	/// An int is_room_item_get flag plus an array of GachaResultData.
	/// </summary>
	public class RoomItemGet
	{
		public int is_room_item_get;
		public GachaResultData[] result;
	}
}
