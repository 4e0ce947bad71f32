/*
 * Poster with difficulty, message, cast name, state flags, completion prize, missions and cleared
 * mission ids.
 */
namespace Telrorex.Network
{
	public class PosterData
	{
		public int id;
		public int difficulty;
		public string message;
		public string cast_name;
		public int is_open;
		public int is_active;
		public int is_active_once;
		public int is_clear;
		/// <summary>
		/// The comp_ prize fields use the same type, id and num split as PrizeData, but are stored
		/// flat.
		/// </summary>
		public int comp_prize_type;
		public int comp_prize_id;
		public int comp_prize_num;
		public MissionData[] poster_mission_list;
		public int[] clear_mission_id_list;
	}
}
