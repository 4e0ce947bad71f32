/*
 * Receives the ranking list and the caller's own ranking entry from the EventRankingInfo reply.
 * ParseResponse drives the parse helper and records any exception with SetException.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
    using System;
    using Framework;

	public class GameEventRankingInfoResponse : ServerWebResponse
	{
		public EventRankingData[] event_ranking_list;
		public EventRankingData my_ranking;
		
		public GameEventRankingInfoResponse(
			) : base()
		{
			// The list starts as null while my_ranking starts as an empty instance, so only the
			// list needs a null check before parsing.
			event_ranking_list = default(EventRankingData[]);
			my_ranking = new EventRankingData();
			__type = "GameEventRankingInfo";
            
		}
		
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameEventRankingInfoResponse(dictionary, this);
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
