// Stand-in for UniWeb (namespace HTTP): the answer of one Request (status line, headers, body).
using System;

namespace HTTP
{
	public class Response
	{
		public int status;
		public string message;
		public byte[] Bytes;
		public Headers headers = new Headers();
	}

	public class HTTPException : Exception
	{
		public HTTPException(string message) : base(message) { }
	}
}
