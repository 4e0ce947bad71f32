/*
 * Holds character_base_list from the CharacterBase reply. ParseResponse steps the shared parse
 * helper and records any exception on the response instead of throwing it.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
    using System;
    using Framework;

	public class DataCharacterBaseResponse : ServerWebResponse
	{
		public CharacterBase[] character_base_list;
		
		public DataCharacterBaseResponse(
			) : base()
		{
			// The list stays null until parsing assigns it.
			character_base_list = default(CharacterBase[]);
			__type = "DataCharacterBase";
            
		}
		
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_DataCharacterBaseResponse(dictionary, this);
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
