namespace Telrorex.Network
{
	/// <summary>
	/// Background id with bgm and bgm_fever strings.
	/// </summary>
	public class SpecialStageEffects
	{
		public int bg_id;
		public string bgm;
		public string bgm_fever;
	}
}
