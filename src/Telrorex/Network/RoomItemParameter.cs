namespace Telrorex.Network
{
	/// <summary>
	/// Pair of an int type and an int param.
	/// </summary>
	public class RoomItemParameter
	{
		public int type;
		public int param;
	}
}
