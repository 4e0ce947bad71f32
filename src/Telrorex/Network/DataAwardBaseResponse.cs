/*
 * Holds the reply listing AwardBase entries. ParseResponse drives ParseClass_DataAwardBaseResponse
 * step by step and, if it throws, stores the exception with SetException and ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;

namespace Telrorex.Network
{
	public class DataAwardBaseResponse : ServerWebResponse
	{
		//--------------------------------

		public DataAwardBaseResponse()
		{
			// award_base_list stays null until parsing reaches it, so code must check it for null
			// before use.
			award_base_list = null;
			__type = "DataAwardBase";
		}
		//--------------------------------

		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator co = ServerResponseParseHelperExtension.ParseClass_DataAwardBaseResponse(dictionary, this);
			while (true)
			{
				try
				{
					if (! co.MoveNext())
					{
						break;
					}
				}
				catch (Exception ex)
				{
					SetException(ex);
					break;
				}
				yield return co;
			}
		}

		//--------------------------------
		public AwardBase[] award_base_list;	//統合勲章データの配列
	}
}
