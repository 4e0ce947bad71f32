namespace Framework
{
	// 接続先サーバーの種類 (NUM/MAX は種類数)
	public enum SERVER_TYPE
	{
		SIM,
		/// <summary>
		/// NUM counts the entries above it and MAX equals it. Add new types before NUM so both stay
		/// right.
		/// </summary>
		NUM,
		MAX = NUM,
	}

	// 通信完了(成功/失敗)の通知先. 結果は ServerWebAccessManager.Instance(serverType) から取る
	public delegate void ServerResponseDelegate(SERVER_TYPE serverType);
}
