/*
 * Reply for the PreEventStart call, with area and stage lists, a ranking_enable int and an
 * EventRankingData in my_ranking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Telrorex.Network
{

	public class GamePreEventStartResponse : Framework.ServerWebResponse
	{

			public TravelEventAreaData[] travel_area_list;
			public TravelEventStageData[] travel_stage_list;
			public int ranking_enable;
			public EventRankingData my_ranking;

			/// <summary>
			/// Both lists start null and ranking_enable starts at 0, but my_ranking starts as a new
			/// EventRankingData, so it is non-null unless the parser replaces it with null.
			/// </summary>
			public GamePreEventStartResponse():base()
			{
				travel_area_list = null;
				travel_stage_list = null;
				ranking_enable = 0;
				my_ranking = new EventRankingData();
				__type = "GamePreEventStart";
			}


			public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
			{
				var en = ServerResponseParseHelperExtension.ParseClass_GamePreEventStartResponse(dictionary,this);
				while(true)
				{
					try
					{
						if(!en.MoveNext())
							break;
					}
					catch(Exception e)
					{
						SetException(e);
						break;
					}
				
					yield return en;
				}
				
			}


		}
}
