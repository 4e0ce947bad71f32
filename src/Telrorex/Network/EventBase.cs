/*
 * Event descriptor holding status flags, ids, an end time string, help and reward URL strings,
 * boost characters and a banner.
 */
namespace Telrorex.Network
{
	public class EventBase
	{
		public int is_complete;
		public int is_enable;
		public int view_flg;
		public int event_id;
		public int new_character_id;
		public string end_tm;
		public string root;
		public int event_type;
		public string url_help;
		public string url_reward;
		public string url_reward_ranking;
		public string unit_str;
		public int need_heart_num;
		/// <summary>
		/// The single boost_character_id and boost_character_id_list are held side by side, and
		/// this class does not relate them.
		/// </summary>
		public int boost_character_id;
		public int[] boost_character_id_list;
		public BannerData banner;
		public int dialog_flg;
		public int icon_flg;
	}
}
