/*
 * Exception whose ErrorCode is its message parsed as an integer, or 0 when the message isn't
 * numeric.
 */
using System;

namespace Framework
{
	public class NoahPartyException : Exception
	{
		private int _code;
		
		public int ErrorCode{ get{ return _code; } }
		
		public NoahPartyException(string arg) : base (arg)
		{
			int.TryParse (arg, out _code);
		}
	}
}
