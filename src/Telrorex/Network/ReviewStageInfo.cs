/*
 * Character id and name with a fairytale name string.
 */
namespace Telrorex.Network
{
	public class ReviewStageInfo
	{
		public int character_id;
		public string character_name;
		public string fairytale_name;
	}
}
