namespace Telrorex.Network
{
	public class UserData
	{
		/// <summary>
		/// Account record with ids, coin and cp balances split into buy and free, name, score, rank
		/// and exp, character and tutorial state.
		/// </summary>
		public int user_id;
		public string account_id;
		public int coin;
		public int coin_buy;
		public int coin_free;
		public string name;
		public long score;
		public int player_rank;
		public int player_exp;
		public int player_need_exp;
		public int player_total_exp;
		public int player_rank_max;
		public int cp;
		public int cp_buy;
		public int cp_free;
		public int use_character_id;
		public int tutorial_step;
		/// <summary>
		/// tutorial_flag is a long, while tutorial_step is an int.
		/// </summary>
		public long tutorial_flag;
		public int tutorial_chara_id;
	}
}
