/*
 * Enable flag, event type, name and end time string.
 */
namespace Telrorex.Network
{
	public class MissionDispCriticEvent
	{
		public int enable;
		public int event_type;
		public string name;
		public string end_tm;
	}
}
