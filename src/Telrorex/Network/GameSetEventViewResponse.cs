/*
 * Reply for the SetEventView call; it has no fields of its own and sets only __type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Telrorex.Network
{

	public class GameSetEventViewResponse : Framework.ServerWebResponse
	{

			public GameSetEventViewResponse():base()
			{
				__type = "GameSetEventView";
			}


			public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
			{
				var en = ServerResponseParseHelperExtension.ParseClass_GameSetEventViewResponse(dictionary,this);
				while(true)
				{
					// The try wraps only MoveNext, since C# allows no yield inside a try with a
					// catch; on a throw, SetException keeps the error and the loop ends.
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
