/*
 * Receives the updated UserData, allocated up front so it is non-null before parsing.
 * ParseResponse drives the parse helper and records failures with SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public class GameUserRenameResponse : ServerWebResponse
	{
		public UserData	user_data;
		
		public GameUserRenameResponse() : base()
		{
			this.user_data = new UserData();
			this.__type = "GameUserRename";
		} 
		
		public override IEnumerator ParseResponse (Dictionary<string, object> dictionary) 
		{
			IEnumerator IE = ServerResponseParseHelperExtension.ParseClass_GameUserRenameResponse (dictionary, this);
			// Only MoveNext is guarded, because C# disallows yield return in a try with a catch.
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
