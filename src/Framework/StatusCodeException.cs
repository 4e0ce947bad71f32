using System;
using System.Net;

namespace Framework
{
	/// <summary>
	/// コンソールサーバから返答がありましたが、HTTPステータスコードが 200 OK ではなかった時に Framework が生成する Exception です
	/// </summary>
	public class StatusCodeException : Exception
	{
		/// <summary>
		/// コンソールサーバから返答された HTTPステータスコード
		/// </summary>
		public HttpStatusCode statusCode;
		
		/// <summary>
		/// statusCode holds the HTTP status as passed in, and msg becomes Exception.Message.
		/// </summary>
		public StatusCodeException( string msg, HttpStatusCode stCode ) : base( msg )
		{
			this.statusCode = stCode;
		}
	}
}
