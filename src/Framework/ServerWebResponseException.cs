using System;

namespace Framework
{
	/// <summary>
	/// サーバから返答がありましたが、res_code が 0 ではない時に Framework が生成する Exception です
	/// </summary>
	public class ServerWebResponseException : Exception
	{
		/// サーバから返答された res_code
		/// 
		/// CommonResCode クラスの定数値
		/// 
		/// SUCCESS				
		/// ERROR				
		/// FATAL_ERROR			
		/// SESSION_TIMEOUT		
		/// MAINTENANCE_NOW		
		/// DOUBLE_LOGIN		
		public int res_code;


		/// <summary>
		/// res_code is stored as given and is not checked against CommonResCode.
		/// </summary>
		public ServerWebResponseException( string msg, int res_code ) : base( msg )
		{
			this.res_code = res_code;
		}
	}
}
