namespace Telrorex.Network
{
	public class UserAgreement
	{
		/// <summary>
		/// Title and text strings.
		/// </summary>
		public string title;
		public string text;
	}
}
