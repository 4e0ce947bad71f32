namespace Telrorex.Network
{
	public class URLs
	{
		/// <summary>
		/// Asset bundle URL and version, base and banner URLs, and strings for help, info, credit,
		/// contact and notice pages.
		/// </summary>
		public string asset_bundle_url;
		/// <summary>
		/// asset_bundle_ver is held as a string, like the URLs.
		/// </summary>
		public string asset_bundle_ver;
		public string base_url;
		public string banner_url;
		public string help;
		public string info;
		public string event_info;
		public string credit;
		public string contact;
		public string notice;
		public string help_friend;
		public string help_hiroba;
	}
}
