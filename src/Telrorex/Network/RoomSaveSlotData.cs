namespace Telrorex.Network
{
	/// <summary>
	/// Save slot number, name and update time string.
	/// </summary>
	public class RoomSaveSlotData
	{
		public int save_slot;
		public string name;
		public string update_time;
	}
}
