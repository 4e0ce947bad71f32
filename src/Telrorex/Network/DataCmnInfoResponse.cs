/*
 * Carries the cmn_message array parsed from the CmnInfo reply. ParseResponse wraps the parse
 * helper so that an exception ends iteration and is recorded instead of escaping.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
    using System;
    using Framework;

	public class DataCmnInfoResponse : ServerWebResponse
	{
		public CmnMessage[] cmn_message;
		
		public DataCmnInfoResponse(
			) : base()
		{
			cmn_message = default(CmnMessage[]);
			__type = "DataCmnInfo";
            
		}
		
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_DataCmnInfoResponse(dictionary, this);
			for (; ; )
			{
				try
				{
					// A yield return cannot sit inside a try block that has a catch, so only
					// MoveNext is guarded and the yield follows outside it.
					if (false == en.MoveNext())
						break;
				}
				catch (Exception ex)
				{
					SetException(ex);
					break;
				}
				yield return en;
			}
		}
	
	}
}
