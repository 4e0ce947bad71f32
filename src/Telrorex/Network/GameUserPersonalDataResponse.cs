/*
 * Receives one PersonalData, allocated in the constructor so it is non-null before parsing.
 * ParseResponse drives the parse helper and hands its exceptions to SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public class GameUserPersonalDataResponse : ServerWebResponse
	{
		public PersonalData	personal_data;
		
		public GameUserPersonalDataResponse() : base()
		{
			this.personal_data = new PersonalData();
			this.__type = "GameUserPersonalData";
		} 
		
		public override IEnumerator ParseResponse (Dictionary<string, object> dictionary) 
		{
			IEnumerator IE = ServerResponseParseHelperExtension.ParseClass_GameUserPersonalDataResponse (dictionary, this);
			// The yield is kept outside the try because C# forbids it inside a try with a catch.
			// An exception stops the loop.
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
