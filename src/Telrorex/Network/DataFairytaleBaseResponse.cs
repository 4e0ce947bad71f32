/*
 * Receives fairytale_base_list from the FairytaleBase reply. ParseResponse runs the parse helper
 * step by step and hands any exception to SetException, which ends the parse quietly.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
    using System;
    using Framework;

	public class DataFairytaleBaseResponse : ServerWebResponse
	{
		public FairytaleBase[] fairytale_base_list;
		
		public DataFairytaleBaseResponse(
			) : base()
		{
			fairytale_base_list = default(FairytaleBase[]);
			__type = "DataFairytaleBase";
            
		}
		
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_DataFairytaleBaseResponse(dictionary, this);
			for (; ; )
			{
				try
				{
					if (false == en.MoveNext())
						break;
				}
				catch (Exception ex)
				{
					SetException(ex);
					break;
				}
				// The inner enumerator itself is yielded, not its Current value.
				yield return en;
			}
		}
	
	}
}
