/*
 * Holds the cast ranking reply: a list of ranking entries and the user's own entry. ParseResponse
 * steps ParseClass_GameCastRankingInfoResponse and, on an exception, passes it to SetException and
 * stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;

namespace Telrorex.Network
{
	public class GameCastRankingInfoResponse : ServerWebResponse
	{
		//--------------------------------

		public GameCastRankingInfoResponse()
		{
			// my_ranking starts as an empty CastRankingData object but event_ranking_list starts
			// as null, so only the list needs a null check if parsing has not filled it.
			event_ranking_list = null;
			my_ranking = new CastRankingData();
			__type = "GameCastRankingInfo";
		}
		//--------------------------------

		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator co = ServerResponseParseHelperExtension.ParseClass_GameCastRankingInfoResponse(dictionary, this);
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
		public CastRankingData[] event_ranking_list;	//ランキングデータの配列
		public CastRankingData my_ranking;	//自ユーザーのランキングデータ
	}
}
