namespace Framework
{
	/// <summary>
	/// サーバから受け取れる res_code の共通値
	/// </summary>
	public class CommonResCode
	{
		/// <summary>成功</summary>
		public const int SUCCESS				= 0;
		
		/// <summary>一般エラー</summary>
		public const int ERROR					= -1;
		
		/// <summary>致命的なエラー</summary>
		public const int FATAL_ERROR			= -2;
		
		/// <summary>セッションタイムアウト</summary>
		public const int SESSION_TIMEOUT		= -3;
		
		/// <summary>現在メンテナンス中</summary>
		public const int MAINTENANCE_NOW		= -4;

		/// <summary>コネクションエラー</summary>
		public const int CONNECTION_ERROR		= -5;
		
		/// <summary>多重ログイン</summary>
		public const int DOUBLE_LOGIN			= -6;

		/// <summary>AssetBundleの版数のエラー</summary>
		public const int DATA_VERSION_UPDATE	= -7;

		
		/// <summary>利用停止アカウントからのログイン</summary>
		public const int BAN_USER				= -206;

		/// <summary>
		/// Positive server codes sit beside the negative common ones. Each value must stay
		/// distinct, because res_code is compared by equality, and only SUCCESS (0) lets IsSuccess
		/// return true.
		/// </summary>
		public const int ACCESS_RESTRICTION		= 10;



		/// <summary>リクエストが不完全 - javascript 有効化してください</summary>
		public const int JSON_ERROR				= 100;

		/// <summary>サーバメンテ通知用 url 付き</summary>
		public const int MAINTENANCE_NOW_URL	= 2000;
		
		/// <summary>指定したアカウントが見つかりませんでした</summary>
		public const int ACCOUNT_NOT_FOUND		= 199;

		/// <summary>アカウントに認証エラー</summary>
		public const int AUTH_ERROR				= 200;
		
		/// <summary>ログインエラー</summary>
		public const int LOGIN_ERROR			= 201;

		/// <summary>UUID未設定</summary>
		public const int UUID_EMPTY				= 202;

		/// <summary>アカウントIDが設定されていない</summary>
		public const int ACCOUNT_ID_EMPTY		= 203;

		/// <summary>SECURE_IDのチェックに失敗した</summary>
		public const int SECURE_ID_CHECK_FAILURE= 204;

		/// <summary>UUID指定が不正</summary>
		public const int UUID_CHECK_FAILURE		= 205;

		/// <summary>端末に登録済みのアカウントがある</summary>
		public const int UUID_ALREADY_REGISTERED			= 207;

		/// <summary>アカウントIDが登録済みの別端末がある</summary>
		public const int ACCOUNT_ID_ALREADY_REGISTERED		= 208;

		/// <summary>クロスリアルのUserHashが見つからず、WhiteListにも入っていない</summary>
		public const int CB_USERHASH_NOTFOUND_WHITELIST		= 209;
		
		/// <summary> パスワードが8文字以下</summary>
		public const int TRANSFER_PASSWORD_LENGTH_SHORT = 210;

		/// <summary> パスワードが64文字以上</summary>
		public const int TRANSFER_PASSWORD_LENGTH_LONG = 211;
		
		/// <summary> クールタイム中(24h)</summary>
		public const int TRANSFER_PASSWORD_COOLTIME	= 212;		
		
		/// <summary> パスワードが未登録</summary>
		public const int TRANSFER_PASSWORD_NOT_EXIST = 213;
		
		/// <summary> パスワードが一致しない</summary>
		public const int TRANSFER_PASSWORD_DIFFER = 214;

		/// <summary> プラットフォームがiOS/AndroidではないAppIDからログインしている</summary>
		public const int TRANSFER_PASSWORD_OTHER_PLATFORM = 215;

		/// <summary> クレデンシャル重複のため、2回目以降のアカウント登録を拒否している</summary>
		public const int LOGIN_LIMIT_FOR_TRAFFIC = 216;

		/// <summary> アカウント名が既に登録されています</summary>
		public const int NAME_ALREADY_REGISTERED = 217;

		/// <summary>iOS/Androidのログイン情報と、サーバに登録されているアカウント認証用のプラットフォーム情報がマッチしない</summary>
		public const int IAP_PLATFORM_MISMATCH			= 300;

		/// <summary>Apple/GoogleのAPIでの検証が失敗した</summary>
		public const int IAP_VERIFY_FAILURE				= 301;

		/// <summary>年齢制限あり課金開放の前に誕生日登録してください</summary>
		public const int IAP_BIRTHDATE_NOT_REGISTERED	= 311;

		/// <summary>
		/// Codes roughly group by hundreds: 100 for the request, 199 to 217 for account, 300 to 311
		/// for purchase, 400 for invite. Because 199, -206 and 2000 break the order, check the
		/// whole list for clashes before adding a value.
		/// </summary>
		public const int INVITE_CODE_NOT_EXIST			= 400;


		// ----------------------------------
		
		public CommonResCode()
		{}
	}


	/// <summary>
	/// System.Net.Sockets.SocketException の ErrorCode 共通部分
	/// </summary>
	public class SocketExceptionErrorCode
	{
		/// <summary>
		/// ネットワークは到達不能でした
		/// </summary>
		/// <remarks>
		/// Windows Sockets のエラー コード: WSAENETUNREACH。
		/// 説明: 指定したネットワークは現在検出されないため、リモート ホストに到達できません。
		/// </remarks>
		public const int WSAENETUNREACH = 10051;

		/// <summary>
		/// 接続の試行がタイムアウトしました。または既に確立された接続がホストに対する接続の失敗のためにタイムアウトしました。
		/// </summary>
		/// <remarks>
		/// Windows Sockets のエラー コード: WSAETIMEDOUT。名前: EN_WSAETIMEDOUT。
		/// 説明: 接続の試行がタイムアウトしました。または既に確立された接続がホストに対する接続の失敗のためにタイムアウトしました。
		/// </remarks>
		public const int WSAETIMEDOUT = 10060;
		
		/// <summary>
		/// 転送先へのホストの到達ができませんでした。
		/// </summary>
		/// <remarks>
		/// Windows Sockets のエラー コード: WSAEHOSTUNREACH。名前: EN_WSAEHOSTUNREACH。
		/// 説明: 転送先ホストへの有効なルートがないため、ソケット処理はタスクを実行できませんでした。
		/// </remarks>
		public const int WSAEHOSTUNREACH = 10065;

		/// <summary>
		/// ホスト名が認識されませんでした。
		/// </summary>
		/// <remarks>
		/// Windows Sockets のエラー コード: WSAHOST_NOT_FOUND。名前: EN_WSAHOST_NOT_FOUND。
		/// 説明: このエラーは、ホスト名に対するアドレスを探している時にローカル サーバーから返されます。
		/// </remarks>
		public const int WSAHOST_NOT_FOUND = 11001;
	}

}

//EOF
