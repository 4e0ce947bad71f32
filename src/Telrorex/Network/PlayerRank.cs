/*
 * Rank and exp snapshots under before_ and after_ names, plus a separate exp value.
 */
namespace Telrorex.Network
{
	public class PlayerRank
	{
		public int before_rank;
		public int before_exp;
		public int before_need_exp;
		public int before_total_exp;
		public int after_rank;
		public int after_exp;
		public int after_need_exp;
		public int after_total_exp;
		/// <summary>
		/// exp is stored apart from the before_ and after_ totals and is not derived here.
		/// </summary>
		public int exp;
	}
}
