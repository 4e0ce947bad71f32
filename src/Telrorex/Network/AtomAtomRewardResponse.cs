/*
 * Holds the reward reply: an array of PrizeData, a prize pack ID and an info message.
 * ParseResponse steps ParseClass_AtomAtomRewardResponse one field at a time and stops at the first
 * exception, which it passes to SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;

namespace Telrorex.Network
{
	public class AtomAtomRewardResponse : ServerWebResponse
	{
		//--------------------------------

		public AtomAtomRewardResponse()
		{
			// These are the values that stay in place for any field the parse has not reached, for
			// example after an exception stops it early.
			prize_list = null;
			prizepack_id = 0;
			info_msg = string.Empty;
			__type = "AtomAtomReward";
		}
		//--------------------------------

		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator co = ServerResponseParseHelperExtension.ParseClass_AtomAtomRewardResponse(dictionary, this);
			while (true)
			{
				try
				{
					if (! co.MoveNext())
					{
						break;
					}
				}
				catch (Exception ex)
				{
					SetException(ex);
					break;
				}
				yield return co;
			}
		}

		//--------------------------------
		public PrizeData[] prize_list;	//成果物データの配列
		public int prizepack_id;	//プライズパックID
		public string info_msg;	//報酬の情報メッセージ
	}
}
