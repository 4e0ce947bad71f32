/*
 * Sound resource kinds and the states a sound player can report.
 */
namespace Framework.sound
{
	// リソース種別. 音量配列の添字, 小文字にしてフォルダ名にも使う.
	public enum eKind
	{
		BGM,
		SE,
	}

	public enum ePlayerStatus
	{
		NotExist,
		Stop,
		Prep,
		Playing,
		PlayEnd,
		Error,
		Pausing,
	}
}
