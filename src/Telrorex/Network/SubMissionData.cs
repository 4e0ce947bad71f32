namespace Telrorex.Network
{
	public class SubMissionData
	{
		/// <summary>
		/// Order character, completion bonus and a list of OrderData.
		/// </summary>
		public OrderCharacterData order_character_data;
		public OrderCompleteBonusData complete_bonus;
		public OrderData[] order_list;
	}
}
