/*
 * Receives character_exp_base_list from the CharacterExpBase reply. ParseResponse advances the
 * helper's enumerator one step per yield and stores a thrown exception through SetException.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
    using System;
    using Framework;

	public class DataCharacterExpBaseResponse : ServerWebResponse
	{
		public CharacterExpBase[] character_exp_base_list;
		
		public DataCharacterExpBaseResponse(
			) : base()
		{
			character_exp_base_list = default(CharacterExpBase[]);
			__type = "DataCharacterExpBase";
            
		}
		
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			// Nothing is parsed here until the caller starts iterating the returned enumerator.
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_DataCharacterExpBaseResponse(dictionary, this);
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
