/*
 * Receives award ids and award records as two arrays. Both start null and remain null unless the
 * parse helper sets them. ParseResponse steps the helper and records any exception through
 * SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public class GameUserAwardDataResponse : ServerWebResponse
	{
		public int[] award_id_list;
		public Award[] award_list;
		
		public GameUserAwardDataResponse() : base()
		{
			this.award_id_list = null;
			this.award_list = null;
			this.__type = "GameUserAwardData";
		} 
		
		public override IEnumerator ParseResponse (Dictionary<string, object> dictionary) 
		{
			IEnumerator IE = ServerResponseParseHelperExtension.ParseClass_GameUserAwardDataResponse (dictionary, this);
			// The try wraps only MoveNext, since yield return is not allowed in a try with a
			// catch. The first exception ends parsing.
			while (true) {
				try {
					if (!IE.MoveNext ())
						break;
				} catch (Exception e) {
					SetException (e);
					break;
				}
				yield return IE;
			}
		}
	}	
}
