namespace Framework
{
	// 通信モード (OFFLINE: サーバーへ繋がず Resources のデータを使う)
	public enum eNETWORKMODE
	{
		/// <summary>
		/// NORMAL is 0, so an unassigned field of this type is NORMAL.
		/// </summary>
		NORMAL,
		OFFLINE,
	}
}
