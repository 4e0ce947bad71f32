/*
 * Reply for the FriendRequestDeny call, with no fields beyond those it inherits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Telrorex.Network
{

	public class GameFriendRequestDenyResponse : Framework.ServerWebResponse
	{

			public GameFriendRequestDenyResponse():base()
			{
				__type = "GameFriendRequestDeny";
			}


			/// <summary>
			/// Wraps the generated parser so that any exception it throws is stored through
			/// SetException and ends iteration rather than reaching the caller.
			/// </summary>
			public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
			{
				var en = ServerResponseParseHelperExtension.ParseClass_GameFriendRequestDenyResponse(dictionary,this);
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
