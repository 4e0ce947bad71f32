namespace Framework
{
	/// <summary>
	/// 暗号化ユーティリティ
	/// </summary>
	public static class EncryptionTool
	{

		/// <summary>
		/// Encryptメソッド
		/// </summary>
		/// <param name='data'>
		/// 暗号化対象となる文字列
		/// </param>
		public static string encrypt(string data)
		{
			// All four overloads only forward to CpppluginFrameworkEncryptionTool, so null and
			// empty input behave as that class does.
			return CpppluginFrameworkEncryptionTool.encrypt(data);
		}
		
		/// <summary>
		/// Decryptメソッド
		/// </summary>
		/// <param name='data'>
		/// 復号化対象とする文字列
		/// </param>
		public static string decrypt(string data)
		{
			return CpppluginFrameworkEncryptionTool.decrypt(data);
		}

		/// <summary>
		/// Encryptメソッド
		/// </summary>
		/// <param name='data'>
		/// 暗号化対象となるデータ
		/// </param>
		public static byte[] encrypt(byte[] data)
		{
			return CpppluginFrameworkEncryptionTool.encrypt(data);
		}
		
		/// <summary>
		/// Decryptメソッド
		/// </summary>
		/// <param name='data'>
		/// 復号化対象とするデータ
		/// </param>
		public static byte[] decrypt(byte[] data)
		{
			return CpppluginFrameworkEncryptionTool.decrypt(data);
		}
	}
}
