namespace Telrorex.Network
{
	/// <summary>
	/// Stamina with its recovery maximum, remaining recovery time and recovery time maximum.
	/// </summary>
	public class StaminaData
	{
		public int stamina;
		public int stamina_recovery_max;
		public int recovery_rest_time;
		public int recovery_time_max;
	}
}
