/*
 * Reply object for the ExitMedalBox call; it adds no fields, and only sets __type and drives the
 * shared parser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Telrorex.Network
{

	public class GameExitMedalBoxResponse : Framework.ServerWebResponse
	{

			public GameExitMedalBoxResponse():base()
			{
				__type = "GameExitMedalBox";
			}


			public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
			{
				var en = ServerResponseParseHelperExtension.ParseClass_GameExitMedalBoxResponse(dictionary,this);
				while(true)
				{
					// A yield cannot sit inside a try that has a catch, so only MoveNext is
					// guarded; a thrown exception goes to SetException and ends the iteration
					// instead of escaping to the caller.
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
