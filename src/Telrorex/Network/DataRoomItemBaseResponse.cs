/*
 * Receives room_item_base_list from the RoomItemBase reply. ParseResponse advances the helper
 * enumerator inside try and stops at the first exception after storing it with SetException.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
    using System;
    using Framework;

	public class DataRoomItemBaseResponse : ServerWebResponse
	{
		public RoomItemBase[] room_item_base_list;
		
		public DataRoomItemBaseResponse(
			) : base()
		{
			// The list stays null until the parse helper sets it.
			room_item_base_list = default(RoomItemBase[]);
			__type = "DataRoomItemBase";
            
		}
		
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_DataRoomItemBaseResponse(dictionary, this);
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
