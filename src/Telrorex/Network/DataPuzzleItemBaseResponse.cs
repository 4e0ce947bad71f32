/*
 * Holds puzzle_item_base_list and two default strings from the PuzzleItemBase reply. ParseResponse
 * drives the parse helper and records any failure through SetException rather than throwing.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
    using System;
    using Framework;

	public class DataPuzzleItemBaseResponse : ServerWebResponse
	{
		public PuzzleItemBase[] puzzle_item_base_list;
		public string default_description_str;
		public string default_name_str;
		
		public DataPuzzleItemBaseResponse(
			) : base()
		{
			puzzle_item_base_list = default(PuzzleItemBase[]);
			// Both strings start as empty rather than null, so reading them before parsing or
			// after a failed parse gives "" and not a null reference; the array still starts as
			// null.
			default_description_str = string.Empty;
			default_name_str = string.Empty;
			__type = "DataPuzzleItemBase";
            
		}
		
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_DataPuzzleItemBaseResponse(dictionary, this);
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
