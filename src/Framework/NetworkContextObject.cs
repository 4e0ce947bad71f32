using UnityEngine;

namespace Framework
{
	/// <summary>
	/// Asset holding the server and proxy tables. The selected indices and mode are static, so they
	/// are shared by every instance and are not stored in the asset.
	/// </summary>
	public class NetworkContextObject : ScriptableObject
	{
		// サーバーの設定
		[System.Serializable]
		public class ServerData
		{
			/// <summary>
			/// UI 用の表示名称
			/// </summary>
			public string name = string.Empty;
			/// <summary>
			/// ルートパス
			/// </summary>
			public string rootURL = string.Empty;
			/// <summary>
			/// 共通のパス
			/// </summary>
			public string commonURL = string.Empty;
			/// <summary>
			/// API サーバーのまでのパス
			/// </summary>
			public string baseURL = "http://api-server.example:8080/socialsv/";
			/// <summary>
			/// オークションサーバーまでのパス
			/// </summary>
			public string auctionURL = string.Empty;
			/// <summary>
			/// チャットサーバーまでのパス
			/// </summary>
			public string chatURL = string.Empty;
			/// <summary>
			/// アセットサーバーまでのパス
			/// </summary>
			public string assetURL = "http://203.0.113.10/socialsv/contents/";
			/// <summary>
			/// ニュースなどのWebビューのパス
			/// </summary>
			public string noticeWebURL = string.Empty;
			/// <summary>
			/// ヘルプのWebビューのパス
			/// </summary>
			public string helpWebURL = string.Empty;
			/// <summary>
			/// GCpedia のWebビューの Manage バージョンのパス
			/// </summary>
			public string gcPediaMsURL = string.Empty;
			/// <summary>
			/// GCpedia のWebビューの Player バージョンのパス
			/// </summary>
			public string gcPediaPlURL = string.Empty;
			public bool disableHttps;
			public bool hideInMenu;
			public string authUser = string.Empty;
			public string authPassword = string.Empty;
		};
		
		[System.Serializable]
		public class ProxyData
		{
			public string adress = "203.0.113.1";
			public int port = 8080;
			/// <summary>
			/// Derived display name, e.g. adress "host" with port 8080 gives "host:8080".
			/// </summary>
			public string name{ get{ return adress + ":" + port; } }
		}
		
		/// <summary>
		/// The server property always indexes this array with retailServer, so it needs more than
		/// retailServer entries or reading server throws IndexOutOfRangeException.
		/// </summary>
		public ServerData[]	_serverData;
		public int		retailServer = 3;
		public int		defaultSelectedServer;
		public ProxyData[]	_proxyData;
		public int		defaultSelectedProxy;
		public eNETWORKMODE defaultNetworkMode;
		/// <summary>
		/// Milliseconds: 15 * 1000 is a 15 second timeout.
		/// </summary>
		public int		timeoutMsec = 15 * 1000;
		public int		iTunes_ID = 723331107;
		public bool		expect100ContinueFlg = false; 			// "Expect:100 continue" をやめるオプション
		public long		rebootTime;								//再起動にかかる時間
		public ServerData		server{ get{ return _serverData[retailServer]; } }
		/// <summary>
		/// Indexed by the static selectedProxy, which starts at 0, so _proxyData must hold at least
		/// selectedProxy + 1 entries.
		/// </summary>
		public ProxyData		proxy{ get{ return _proxyData[selectedProxy]; } }
		
		/// <summary>
		/// Unity does not serialize static fields, so these start from their defaults on every
		/// launch rather than from the asset.
		/// </summary>
		public static int		selectedServer;
		public static int		selectedProxy;
		public static eNETWORKMODE networkMode;
	}
}
