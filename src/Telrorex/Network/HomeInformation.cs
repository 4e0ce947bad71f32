/*
 * Two int fields, disp_uid and disp_uid_info_list, with no behavior.
 */
namespace Telrorex.Network
{
	public class HomeInformation
	{
		public int disp_uid;
		public int disp_uid_info_list;
	}
}
