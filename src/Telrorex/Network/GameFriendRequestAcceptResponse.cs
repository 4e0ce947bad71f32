/*
 * Reply for the FriendRequestAccept call; it adds no fields and only sets __type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Telrorex.Network
{

	public class GameFriendRequestAcceptResponse : Framework.ServerWebResponse
	{

			public GameFriendRequestAcceptResponse():base()
			{
				__type = "GameFriendRequestAccept";
			}


			public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
			{
				var en = ServerResponseParseHelperExtension.ParseClass_GameFriendRequestAcceptResponse(dictionary,this);
				while(true)
				{
					// Only MoveNext is in the try, because C# allows no yield in a try with a
					// catch; a failure is handed to SetException and ends the loop.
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
