namespace Telrorex.Network
{
	public class TravelEventSubMissionData
	{
		/// <summary>
		/// Sub mission keyed by area, stage and sub mission ids, with progress values and clear
		/// flags.
		/// </summary>
		public int area_id;
		public int stage_id;
		public int sub_mission_id;
		public string message;
		public int count_type;
		public int old_value;
		public int bonus_value;
		public int value;
		public int clear_value;
		public int is_clear;
		public int is_clear_now;
	}
}
