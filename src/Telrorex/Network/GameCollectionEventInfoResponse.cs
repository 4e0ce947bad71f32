/*
 * Holds collection_event_info from the CollectionEventInfo reply. ParseResponse runs the parse
 * helper stepwise and stores any exception through SetException instead of throwing.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
    using System;
    using Framework;

	public class GameCollectionEventInfoResponse : ServerWebResponse
	{
		public CollectionEventInfo collection_event_info;
		
		public GameCollectionEventInfoResponse(
			) : base()
		{
			// This field starts as a new empty object rather than null, so it can be read before
			// parsing completes.
			collection_event_info = new CollectionEventInfo();
			__type = "GameCollectionEventInfo";
            
		}
		
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameCollectionEventInfoResponse(dictionary, this);
			for (; ; )
			{
				try
				{
					if (false == en.MoveNext())
						break;
				}
				catch (Exception ex)
				{
					SetException(ex);
					break;
				}
				yield return en;
			}
		}
	
	}
}
