namespace Telrorex.Network
{
	public class TravelEventStageData
	{
		/// <summary>
		/// Stage with area and stage ids, message, count type, progress values, state flags, main
		/// and sub prizes, and sub missions.
		/// </summary>
		public int area_id;
		public int stage_id;
		public string message;
		public int count_type;
		/// <summary>
		/// old_value, bonus_value and value are stored separately beside clear_value, and this
		/// class performs no sum or comparison.
		/// </summary>
		public int old_value;
		public int bonus_value;
		public int value;
		public int clear_value;
		public int is_active;
		public int is_special;
		public int is_clear;
		public int is_sub_comp;
		public int is_clear_now;
		public int is_sub_comp_now;
		public PrizeData prize_data;
		public PrizeData sub_prize_data;
		public TravelEventSubMissionData[] sub_mission_list;
	}
}
