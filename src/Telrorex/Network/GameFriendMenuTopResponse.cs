/*
 * Reply for the FriendMenuTop call, carrying two counts and a banner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Telrorex.Network
{

	public class GameFriendMenuTopResponse : Framework.ServerWebResponse
	{

			public int new_friend_num;
			public int party_friend_request_num;
			public BannerData[] banner_list;

			/// <summary>
			/// The counts start at 0 and banner_list at null, so a reply that leaves them
			/// unassigned reads as zero counts and no banner array.
			/// </summary>
			public GameFriendMenuTopResponse():base()
			{
				new_friend_num = 0;
				party_friend_request_num = 0;
				banner_list = null;
				__type = "GameFriendMenuTop";
			}


			public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
			{
				var en = ServerResponseParseHelperExtension.ParseClass_GameFriendMenuTopResponse(dictionary,this);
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
