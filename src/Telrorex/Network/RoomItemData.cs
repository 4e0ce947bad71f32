namespace Telrorex.Network
{
	/// <summary>
	/// Room item with id, x and y position, type, counts, name, description, four param_ values and
	/// a parameter list.
	/// </summary>
	public class RoomItemData
	{
		public int id;
		public int x;
		public int y;
		public int type;
		public int num;
		public int use_num;
		public string name;
		public string desc;
		public int param_exp;
		public int param_pscore;
		public int param_time;
		public int param_score;
		/// <summary>
		/// param_list holds type and param pairs in addition to the four named param_ fields.
		/// </summary>
		public RoomItemParameter[] param_list;
	}
}
