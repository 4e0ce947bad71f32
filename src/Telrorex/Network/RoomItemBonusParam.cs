namespace Telrorex.Network
{
	/// <summary>
	/// An int min_param paired with an int bonus_value.
	/// </summary>
	public class RoomItemBonusParam
	{
		public int min_param;
		public int bonus_value;
	}
}
