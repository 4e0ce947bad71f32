namespace Telrorex.Network
{
	/// <summary>
	/// Bonus type with a list of min_param and bonus_value pairs.
	/// </summary>
	public class RoomItemBonusData
	{
		public int bonus_type;
		public RoomItemBonusParam[] param_list;
	}
}
