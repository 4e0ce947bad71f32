namespace Telrorex.Network
{
	/// <summary>
	/// Item id with loc_x and loc_y coordinates.
	/// </summary>
	public class RoomItemSetData
	{
		public int item_id;
		public int loc_x;
		public int loc_y;
	}
}
