/*
 * Receives user_rank_base_list from the UserRankBase reply. ParseResponse iterates the parse
 * helper one step per yield and records any exception with SetException.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
    using System;
    using Framework;

	public class DataUserRankBaseResponse : ServerWebResponse
	{
		public UserRankBase[] user_rank_base_list;
		
		public DataUserRankBaseResponse(
			) : base()
		{
			// The list stays null until parsing assigns it.
			user_rank_base_list = default(UserRankBase[]);
			__type = "DataUserRankBase";
            
		}
		
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_DataUserRankBaseResponse(dictionary, this);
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
				yield return en;
			}
		}
	
	}
}
