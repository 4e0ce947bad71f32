namespace Telrorex.Network
{
	public class TravelEventAreaData
	{
		/// <summary>
		/// Area with clear and sub-completion flags, active month and date, prize and sub prize
		/// lists, and a clear message.
		/// </summary>
		public int area_id;
		public int is_clear;
		public int is_sub_comp;
		/// <summary>
		/// Each is_*_now flag sits beside its plain counterpart, is_clear or is_sub_comp.
		/// </summary>
		public int is_clear_now;
		public int is_sub_comp_now;
		public int is_active;
		public int active_month;
		public int active_date;
		public PrizeData[] prize_data_list;
		public PrizeData[] sub_prize_data_list;
		public string area_clear_message;
	}
}
