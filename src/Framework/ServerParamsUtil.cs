/*
 * Encrypts a request parameter string, then swaps '+' for '-' and '/' for '_' so the result can go
 * into a URL query.
 */
using System;
using UnityEngine;

namespace Framework
{
	public class ServerParamsUtil
	{
		public static string Encrypt( string reqparam, bool account_in_session )
		{
			string ename = EncryptionTool.encrypt ( reqparam );
			ename = ename.Replace( '+', '-' );
			ename = ename.Replace( '/', '_' );
			
			return ename;

		}

	}
}
