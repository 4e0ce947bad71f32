/*
 * Receives a UserData block. user_data is allocated in the constructor, so it is non-null before
 * parsing, and ParseResponse drives the parse helper step by step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public class GameSelectTutorialCharacterResponse : ServerWebResponse
	{
		public UserData	user_data;
		
		public GameSelectTutorialCharacterResponse() : base()
		{
			this.user_data = new UserData();
			this.__type = "GameSelectTutorialCharacter";
		} 
		
		public override IEnumerator ParseResponse (Dictionary<string, object> dictionary) 
		{
			IEnumerator IE = ServerResponseParseHelperExtension.ParseClass_GameSelectTutorialCharacterResponse (dictionary, this);
			// yield return cannot sit in a try with a catch, so only MoveNext is guarded. An
			// exception goes to SetException and stops iteration.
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
