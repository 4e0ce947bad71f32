/*
 * Reply for the FriendList call, exposing the parsed friends as friend_list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Telrorex.Network
{

	public class GameFriendListResponse : Framework.ServerWebResponse
	{

			/// <summary>
			/// Starts null and stays null unless the parser assigns an array, so readers must
			/// handle null as well as an empty array.
			/// </summary>
			public FriendData[] friend_list;

			public GameFriendListResponse():base()
			{
				friend_list = null;
				__type = "GameFriendList";
			}


			public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
			{
				var en = ServerResponseParseHelperExtension.ParseClass_GameFriendListResponse(dictionary,this);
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
