/*
 * Reply for the FriendPresents call, holding a single count, regular_mission_clear_num.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Telrorex.Network
{

	public class GameFriendPresentsResponse : Framework.ServerWebResponse
	{

			public int regular_mission_clear_num;

			public GameFriendPresentsResponse():base()
			{
				regular_mission_clear_num = 0;
				__type = "GameFriendPresents";
			}


			/// <summary>
			/// Drives the generated parser one step per MoveNext, stopping at its end or at the
			/// first exception, which SetException keeps rather than rethrows.
			/// </summary>
			public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
			{
				var en = ServerResponseParseHelperExtension.ParseClass_GameFriendPresentsResponse(dictionary,this);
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
