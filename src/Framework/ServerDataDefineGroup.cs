using UnityEngine;
//using DefineUtil;
//using CalUtil;
//using SCSerializerUtil;

namespace Framework
{
    /// <summary>
    /// サーバ通信に使う定義値
    /// </summary>
    public class ServerDef
    {
		/// <summary> サーバー基礎ルートURL(sv利用) </summary>
		public const string rootURL_Service = "http://game-api.example/socialsv/";
		
		/// <summary> IFクライアントプロトコル </summary>
		public const string simSchema = "http://";
		
		/// <summary> IFチェックサム </summary>
		public const string simServerCheckCode = "1.6.0";
		
		/// <summary> IF利用時設定 </summary>
		public const string userAgent_SIM = "Sample Web Client for CCV 2014";
		
		/// <summary> チャット利用時設定 </summary>
		public const string userAgent_CHAT = "Sample Web Client for CHAT 2013";
		
		/// <summary> ログイン時ダイジェストに付加するSalt </summary>
		public const string simLoginDigestSalt = "YOUR_LOGIN_DIGEST_SALT";
    }
}
