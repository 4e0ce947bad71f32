/*
 * Exception carrying an asset bundle download error code, where SUCCESS is -1 and UNKNOWN is 0,
 * plus a retry flag the constructor leaves false.
 */
using System;

namespace Framework
{
	public class AssetBundleDownloadException : Exception
	{
		public enum ERRORCODE
		{
			SUCCESS = -1,
			UNKNOWN = 0, //  不明
			
			//内部のエラー
			FILEIO = 1, //ファイル書き込みエラー
			REVISION = 2, //リビジョンダウン
			LOAD = 3,	// ロード失敗
			READ = 4,	// AssetBundle読み取り失敗
			DEPENDENCY = 5,	// 依存関係の読み込み失敗
			TIMEOUT = 6, //　タイムアウト
		};
		
		public ERRORCODE errorCode;
		public bool retry;
		
		public AssetBundleDownloadException(string msg, ERRORCODE code) : base(msg)
		{
			errorCode = code;
		}
	}
}
