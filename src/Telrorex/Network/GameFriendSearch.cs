/*
 * Holds the user list returned by a friend search. ParseResponse advances the generated helper
 * that fills user_list, and stores any thrown exception through SetException instead of rethrowing
 * it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
//using Telrorex.Utility;
using Framework;

namespace Telrorex.Network
{
	/// <summary> 友達検索 </summary>
	public class GameFriendSearchResponse : ServerWebResponse
	{
		/// <summary> ユーザーリスト </summary>
		public FriendData[] user_list;
		
		
		public GameFriendSearchResponse() {
			// Stays null until parsing assigns it.
			this.user_list = null;
			this.__type = "GameFriendSearch";
		}
		
		public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
			IEnumerator parser = ServerResponseParseHelperExtension.ParseClass_GameFriendSearchResponse(dictionary, this);
			while (true) {
				try {
					if (!parser.MoveNext()) {
						break;
					}
				} catch (Exception ex) {
					SetException(ex);
					break;
				}
				yield return parser;
			}
		}
	}


} // Telrorex.Network 
