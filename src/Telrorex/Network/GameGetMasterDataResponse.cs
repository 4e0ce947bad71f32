/*
 * Holds the md_base array from the GetMasterData reply. ParseResponse steps the parse helper and
 * records any thrown exception through SetException rather than letting it escape.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
    using System;
    using Framework;

	public class GameGetMasterDataResponse : ServerWebResponse
	{
		public MDBase[] md_base;
		
		public GameGetMasterDataResponse(
			) : base()
		{
			// The array stays null until the parse helper assigns it.
			md_base = default(MDBase[]);
			__type = "GameGetMasterData";
            
		}
		
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameGetMasterDataResponse(dictionary, this);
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
