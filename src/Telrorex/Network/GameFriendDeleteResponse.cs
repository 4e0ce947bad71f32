/*
 * Reply for the FriendDelete call; it declares no payload fields of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Telrorex.Network
{

	public class GameFriendDeleteResponse : Framework.ServerWebResponse
	{

			public GameFriendDeleteResponse():base()
			{
				__type = "GameFriendDelete";
			}


			public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
			{
				var en = ServerResponseParseHelperExtension.ParseClass_GameFriendDeleteResponse(dictionary,this);
				while(true)
				{
					// MoveNext alone sits in the try because C# forbids yield inside a try that
					// has a catch; an exception is stored by SetException and stops the loop.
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
