// Stand-in for UniWeb's HTTP.Zlib.ZlibStream: hands on to DotNetZip's Ionic.Zlib.ZlibStream.
using System;
using System.IO;

namespace HTTP.Zlib
{
	public class ZlibStream : Ionic.Zlib.ZlibStream
	{
		// mode is the game's own HTTP.Zlib.CompressionMode (declared in src/, so taken here as an Enum).
		public ZlibStream(Stream stream, Enum mode) : base(stream, Map(mode)) { }

		static Ionic.Zlib.CompressionMode Map(Enum mode)
		{
			return mode.ToString() == "Compress" ? Ionic.Zlib.CompressionMode.Compress : Ionic.Zlib.CompressionMode.Decompress;
		}
	}
}
