/*
 * Holds skill_exp_base_list from the SkillExpBase reply. ParseResponse steps the helper's
 * enumerator and turns a thrown exception into a recorded one through SetException.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
    using System;
    using Framework;

	public class DataSkillExpBaseResponse : ServerWebResponse
	{
		public SkillExpBase[] skill_exp_base_list;
		
		public DataSkillExpBaseResponse(
			) : base()
		{
			skill_exp_base_list = default(SkillExpBase[]);
			__type = "DataSkillExpBase";
            
		}
		
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_DataSkillExpBaseResponse(dictionary, this);
			for (; ; )
			{
				try
				{
					// A caught exception ends iteration normally, so callers must check the
					// recorded exception.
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
