using System;
using System.Collections.Generic;
using System.Collections;

namespace Framework
{
	/// <summary>
	/// サーバからの解析されたレスポンスを返すクラス基底
	/// </summary>
	public abstract class ServerWebResponse
	{
		/// <summary>
		/// サーバから取得したレスポンスコード
		/// </summary>
		public int res_code;

		public string url;
		
		public int[] award;
		
		public string[] telop;
		
		/// <summary>
		/// 待機秒数 <= この秒数を待機するように Presenter に指示を送ります
		/// </summary>
		public int client_wait;
		
		/// <summary>
		/// サーバ通信専用の Exception 格納場所
		/// ERROR : SocketException
		/// ERROR : 予期しないレスポンス
		/// ERROR : WebException
		/// ERROR : サーバから受け取ったレスポンスデータが、解析できませんでした
		/// </summary>
		public Exception exception;

		public string __type;

		/// <summary>
		/// 解析内容はサブクラスに委譲します
		/// </summary>
		public abstract IEnumerator ParseResponse( Dictionary<string,object> dictionary );

		/// <summary>
		/// res_code starts as ERROR, so a response that is never parsed does not count as a
		/// success.
		/// </summary>
		public ServerWebResponse()
		{
			// まず、オールクリア
			res_code        = CommonResCode.ERROR;
			url             = null;
			
			award           = null;
			telop           = null;

			exception       = null;

			__type			= string.Empty;
		}
		
		/// <summary>
		/// サーバから受け取ったレスポンスが成功ならば true を返す
		/// </summary>
		public bool IsSuccess()
		{
			// Both a zero res_code and no stored exception are required.
			if ( res_code == CommonResCode.SUCCESS && exception == null )
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// Keeps only the first exception. Later calls are ignored, so the first cause is not
		/// overwritten.
		/// </summary>
		public void SetException( Exception ex )
		{
			if( exception == null )
			{
				exception = ex;
			}
		}
	}
}
