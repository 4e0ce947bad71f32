/*
 * Receives the result of a shop purchase as a UserData and a StaminaData. Both are allocated up
 * front, so neither is null before parsing. ParseResponse drives the parse helper and reports its
 * exceptions through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public class GameShopBuyResponse : ServerWebResponse
	{
		public UserData	user_data;
		public StaminaData	stamina;
		
		public GameShopBuyResponse() : base()
		{
			this.user_data = new UserData();
			this.stamina = new StaminaData();
			this.__type = "GameShopBuy";
		} 
		
		public override IEnumerator ParseResponse (Dictionary<string, object> dictionary) 
		{
			IEnumerator IE = ServerResponseParseHelperExtension.ParseClass_GameShopBuyResponse (dictionary, this);
			// Each step yields the inner enumerator itself, not its Current. The yield stays
			// outside the try because C# disallows it in a try with a catch.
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
