/*
 * Holds the AtomReward result, which ServerResponseParseHelper fills from the parsed response
 * dictionary one step at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

using Telrorex;

public class AtomRewardResponse : ServerWebResponse {

	public int reward_id;
	public string info_msg;

	public AtomRewardResponse() {
		reward_id = 0;
		info_msg = string.Empty;
		__type = "AtomReward";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
		IEnumerator en = ServerResponseParseHelper.ParseClass_AtomRewardResponse(dictionary,this);
		while (true)
		{
			try
			{
				// MoveNext runs inside try because C# does not allow yield inside a try that has a
				// catch. A parse exception is stored and ends the loop.
				if (!en.MoveNext())
				{
					break;
				}
			}
			catch (Exception e)
			{
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
