/*
 * Month and login count with a reward list, a message and a bonus item list.
 */
namespace Telrorex.Network
{
	public class LoginBonus
	{
		public int month;
		public int login_num;
		public RewardData[] reward;
		public string message;
		public BonusItem[] item_list;
	}
}
