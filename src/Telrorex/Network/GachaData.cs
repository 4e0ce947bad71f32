/*
 * Gacha group description with its lineup, display text and URLs, price options, time window
 * strings and rarity rates.
 */
namespace Telrorex.Network
{
	public class GachaData
	{
		public int gacha_group_id;
		public string name;
		public int gacha_type;
		public int[] lineup_character_id_list;
		public GachaLineup[] lineup_list;
		public string info;
		public int disp_image_id;
		public string popup_msg;
		public string url;
		public string banner_file;
		public int now_step;
		public GachaPrice[] price;
		public string start_tm;
		public string end_tm;
		/// <summary>
		/// The five rarity rates are strings, not numbers, so any arithmetic on them needs parsing
		/// first.
		/// </summary>
		public string rarity_5_rate;
		public string rarity_4_rate;
		public string rarity_3_rate;
		public string rarity_2_rate;
		public string rarity_1_rate;
		public string caution;
	}
}
