/*
 * Receives the status reply: an is_disable flag and three page URLs. The constructor sets zero and
 * empty defaults and tags __type with the request name. ParseResponse lets the generated helper
 * fill the fields and stores any exception it raises.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Framework;

	public class CommonCheckStatusResponse : ServerWebResponse
	{
		/** is_disable */
		public int is_disable;

		/** 返金手続き案内ページURL_ios */
		public string url_refundios;

		/** 返金手続き案内ページURL_an */
		public string url_refundan;

		/** 返金手続き案内ページURL_notice */
		public string url_notice;

		// Constructor
		public CommonCheckStatusResponse():base()
		{
			// If the reply lacks a field, the helper may leave these defaults in place, so callers
			// see 0 and empty strings rather than null.
			this.is_disable = 0;
			this.url_refundios = String.Empty;
			this.url_refundan = String.Empty;
			this.url_notice = String.Empty;

			__type = "CommonCheckStatus";
		}

		// API result parsing for DICTIONARY
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator e = ServerResponseParseHelperExtension.ParseClass_CommonCheckStatusResponse(dictionary, this);
			while(true)
			{
				try
				{
					if(!e.MoveNext())
					{
						break;
					}
				}
				catch(Exception ex)
				{
					SetException(ex);
					break;
				}
				yield return e;
			}
		}
	}
}
