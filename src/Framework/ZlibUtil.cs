using System.IO;
using Ionic.Zlib;
using System.Text;

namespace Framework
{
	/// <summary>
	/// Zlibクラスラッパー.
	/// </summary>
	public static class ZlibUtil
	{
		/// <summary>
		/// Streamのコピー.
		/// </summary>
		/// <param name="src">元のストリーム</param>
		/// <param name="dest">結果用のストリーム</param>
		public static void CopyStream(System.IO.Stream src, System.IO.Stream dest)
		{
			byte[] buffer = new byte[1024];
			// Copies in 1024-byte chunks until Read returns 0.
			int size = src.Read(buffer, 0, buffer.Length);
			while( size > 0 ) {
				dest.Write( buffer, 0, size );
				size = src.Read( buffer, 0, buffer.Length );
			}
			dest.Flush();
		}

		/// <summary>
		/// 文字列からメモリストリームを取得します.
		/// </summary>
		/// <returns>The to memory stream.</returns>
		/// <param name="s">文字列</param>
		public static MemoryStream StringToMemoryStream( string s ) {
			var buffer = System.Text.Encoding.UTF8.GetBytes(s);
			// UTF8.GetBytes writes no byte order mark.
			return new MemoryStream(buffer);
		}

		/// <summary>
		/// メモリストリームから文字列を取得します.
		/// </summary>
		/// <returns>The to string.</returns>
		/// <param name="ms">ストリーム</param>
		public static string MemoryStreamToString( MemoryStream ms ) {
			// ToArray copies the whole content whatever the current Position is.
			var buf = ms.ToArray();
			var enc = new System.Text.UTF8Encoding();
			string s = enc.GetString(buf);

			return s;
		}
	}
}
