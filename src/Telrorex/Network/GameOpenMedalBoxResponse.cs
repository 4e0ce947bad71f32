/*
 * Reply for the OpenMedalBox call, holding user data, two counts and the list of medal boxes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Telrorex.Network
{

	public class GameOpenMedalBoxResponse : Framework.ServerWebResponse
	{

			public UserData user_data;
			public int need_cp_open_box;
			public int get_medal_num;
			public MedalBoxData[] travel_medal_box_list;

			/// <summary>
			/// user_data starts as a new UserData rather than null, while travel_medal_box_list
			/// starts null and the counts start at 0; any field the parser leaves unassigned keeps
			/// these defaults.
			/// </summary>
			public GameOpenMedalBoxResponse():base()
			{
				user_data = new UserData();
				need_cp_open_box = 0;
				get_medal_num = 0;
				travel_medal_box_list = null;
				__type = "GameOpenMedalBox";
			}


			public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
			{
				var en = ServerResponseParseHelperExtension.ParseClass_GameOpenMedalBoxResponse(dictionary,this);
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
