/*
 * Converts server responses that are already decoded into nested Dictionary<string, object> and
 * List<object> values into MissionData, MissionDispCriticEvent, PosterData, TravelEventAreaData,
 * TravelEventStageData and TravelEventSubMissionData values. Each type has a private Core routine
 * that copies fields key by key through ServerResponseParseHelper's primitive parsers. Public
 * wrappers find the value under a key and build a single value, an array, or, for every type but
 * TravelEventSubMissionData, a jagged array. Nested types are parsed by calling other wrappers
 * from inside a Core routine, so PosterData pulls in MissionData lists and TravelEventStageData
 * pulls in prizes and sub-mission lists. One StringBuilder is passed through every call, and the
 * wrappers here report a missing key by appending a "convert error" line rather than throwing.
 */
using Framework;
using System.Collections.Generic;
using System.Text;

namespace Telrorex.Network
{
	public static partial class ServerResponseParseHelperExtension
	{
		/// <summary>
		/// Fills an existing MissionData from one flat dictionary of its fields. It does not check
		/// for or allocate the target, so callers construct it first. Every key goes to its
		/// primitive parser with the same StringBuilder, so any lines those parsers write reach the
		/// caller's log in this field order.
		/// </summary>
		private static void ParseStruct_MissionData_Core(Dictionary<string, object> dictionary, ref MissionData target, ref StringBuilder stringBuilder)
		{
			ServerResponseParseHelper.ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "event_type", ref target.event_type, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "title", ref target.title, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "message", ref target.message, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "count_type", ref target.count_type, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_lock", ref target.is_lock, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_clear", ref target.is_clear, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_complete", ref target.is_complete, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "value", ref target.value, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "clear_value", ref target.clear_value, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "character_id", ref target.character_id, ref stringBuilder);
			// remain_time_milli is the only field in this code read with ParseLong. The other
			// numeric fields use ParseInt, or ParseIntArray in the case of clear_mission_id_list.
			ServerResponseParseHelper.ParseLong(dictionary, "remain_time_milli", ref target.remain_time_milli, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "prize_type", ref target.prize_type, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "prize_id", ref target.prize_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "prize_num", ref target.prize_num, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "sale_flg", ref target.sale_flg, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "poster_id", ref target.poster_id, ref stringBuilder);
		}
		/// <summary>
		/// Extension form, so a caller holding a ServerResponseParseHelper can write
		/// helper.ParseStruct_MissionData(...). The helper argument is not used, and the call goes
		/// straight to the static overload below.
		/// </summary>
		public static void ParseStruct_MissionData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref MissionData target, ref StringBuilder stringBuilder)
		{
			ParseStruct_MissionData(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Looks up stName in the parent dictionary. When the key is present, target is replaced
		/// with a freshly constructed MissionData before it is filled, so fields missing from the
		/// response hold constructor values rather than leftovers from an earlier parse. When the
		/// key is absent, target is left exactly as the caller passed it and only the error line is
		/// recorded.
		/// </summary>
		public static void ParseStruct_MissionData(Dictionary<string, object> dictionary, string stName, ref MissionData target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				// Assigning before the cast matters if the value is not a Dictionary<string,
				// object>. The InvalidCastException then escapes with target already reset to the
				// new, unfilled instance.
				target = new MissionData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
				ParseStruct_MissionData_Core(dictionary2, ref target, ref stringBuilder);
			}
			else
			{
				// Example: if stName is "mission" and that key is absent, the line convert error
				// mission is appended. The method returns normally, so callers must inspect the
				// StringBuilder to notice.
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArray_MissionData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref MissionData[] target, ref StringBuilder stringBuilder)
		{
			ParseStructArray_MissionData(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Expects the value under stName to be a List&lt;object&gt; whose items are each a field
		/// dictionary. The array length comes from list.Count before the loop, so an empty list
		/// yields a zero-length array rather than null. Three items fill indexes 0, 1 and 2 in list
		/// order.
		/// </summary>
		public static void ParseStructArray_MissionData(Dictionary<string, object> dictionary, string stName, ref MissionData[] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				List<object> list = (List<object>)dictionary[stName];
				// target is replaced before any element is parsed. If an item fails its cast
				// partway through, earlier slots are filled and later slots remain at the array's
				// default element value.
				target = new MissionData[list.Count];
				int num = 0;
				foreach (object current in list)
				{
					// Each slot gets its own new instance before Core runs. Passing ref
					// target[num] lets Core write through the array slot itself.
					target[num] = new MissionData();
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>)current;
					ParseStruct_MissionData_Core(dictionary2, ref target[num], ref stringBuilder);
					num++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_MissionData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref MissionData[][] target, ref StringBuilder stringBuilder)
		{
			ParseStructArrayArray_MissionData(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Jagged form: the outer List&lt;object&gt; becomes the outer array, and each inner
		/// List&lt;object&gt; becomes a row with its own length. Example: [[a, b], []] produces
		/// target.Length 2, target[0].Length 2 and target[1].Length 0. num indexes rows, and num2
		/// restarts at 0 for each row.
		/// </summary>
		public static void ParseStructArrayArray_MissionData(Dictionary<string, object> dictionary, string stName, ref MissionData[][] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				List<object> list = (List<object>)dictionary[stName];
				target = new MissionData[list.Count][];
				int num = 0;
				foreach (object current in list)
				{
					// Every outer item must itself be a List<object>. A field dictionary here, as
					// the single-level array form expects, fails this cast.
					List<object> list2 = (List<object>)current;
					target[num] = new MissionData[list2.Count];
					int num2 = 0;
					foreach (object current2 in list2)
					{
						target[num][num2] = new MissionData();
						Dictionary<string, object> dictionary2 = (Dictionary<string, object>)current2;
						ParseStruct_MissionData_Core(dictionary2, ref target[num][num2], ref stringBuilder);
						num2++;
					}
					num++;
				}
			}
			else
			{
				// Only the outer key is checked. Inner rows and items have no key of their own, so
				// they can never produce this message.
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		/// <summary>
		/// Private extension overload that forwards to the static Core routine below. The helper
		/// argument plays no part.
		/// </summary>
		private static void ParseStruct_MissionDispCriticEvent_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref MissionDispCriticEvent target, ref StringBuilder stringBuilder)
		{
			ParseStruct_MissionDispCriticEvent_Core(dictionary, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Fills a MissionDispCriticEvent from four keys. end_tm is kept as the raw string from the
		/// response, and no date or time conversion happens here.
		/// </summary>
		private static void ParseStruct_MissionDispCriticEvent_Core(Dictionary<string, object> dictionary, ref MissionDispCriticEvent target, ref StringBuilder stringBuilder)
		{
			ServerResponseParseHelper.ParseInt(dictionary, "enable", ref target.enable, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "event_type", ref target.event_type, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "end_tm", ref target.end_tm, ref stringBuilder);
		}
		public static void ParseStruct_MissionDispCriticEvent(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref MissionDispCriticEvent target, ref StringBuilder stringBuilder)
		{
			ParseStruct_MissionDispCriticEvent(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Follows the same lookup-then-construct pattern as ParseStruct_MissionData. A present key
		/// resets and fills target; an absent key leaves target untouched and logs convert error
		/// followed by the key.
		/// </summary>
		public static void ParseStruct_MissionDispCriticEvent(Dictionary<string, object> dictionary, string stName, ref MissionDispCriticEvent target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				target = new MissionDispCriticEvent();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
				ParseStruct_MissionDispCriticEvent_Core(dictionary2, ref target, ref stringBuilder);
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArray_MissionDispCriticEvent(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref MissionDispCriticEvent[] target, ref StringBuilder stringBuilder)
		{
			ParseStructArray_MissionDispCriticEvent(dictionary, stName, ref target, ref stringBuilder);
		}
		public static void ParseStructArray_MissionDispCriticEvent(Dictionary<string, object> dictionary, string stName, ref MissionDispCriticEvent[] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				List<object> list = (List<object>)dictionary[stName];
				// The length equals list.Count and every index up to it is written by the loop, so
				// a fully parsed array has no unset trailing slots.
				target = new MissionDispCriticEvent[list.Count];
				int num = 0;
				foreach (object current in list)
				{
					target[num] = new MissionDispCriticEvent();
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>)current;
					ParseStruct_MissionDispCriticEvent_Core(dictionary2, ref target[num], ref stringBuilder);
					num++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_MissionDispCriticEvent(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref MissionDispCriticEvent[][] target, ref StringBuilder stringBuilder)
		{
			ParseStructArrayArray_MissionDispCriticEvent(dictionary, stName, ref target, ref stringBuilder);
		}
		public static void ParseStructArrayArray_MissionDispCriticEvent(Dictionary<string, object> dictionary, string stName, ref MissionDispCriticEvent[][] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				List<object> list = (List<object>)dictionary[stName];
				// Rows are sized one by one inside the loop, so rows of different lengths are kept
				// as they arrive.
				target = new MissionDispCriticEvent[list.Count][];
				int num = 0;
				foreach (object current in list)
				{
					List<object> list2 = (List<object>)current;
					target[num] = new MissionDispCriticEvent[list2.Count];
					int num2 = 0;
					foreach (object current2 in list2)
					{
						target[num][num2] = new MissionDispCriticEvent();
						Dictionary<string, object> dictionary2 = (Dictionary<string, object>)current2;
						ParseStruct_MissionDispCriticEvent_Core(dictionary2, ref target[num][num2], ref stringBuilder);
						num2++;
					}
					num++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		private static void ParseStruct_PosterData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref PosterData target, ref StringBuilder stringBuilder)
		{
			ParseStruct_PosterData_Core(dictionary, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Fills a PosterData, including its nested missions. poster_mission_list is parsed by
		/// ParseStructArray_MissionData, so each mission goes through the same MissionData Core
		/// routine used for top-level missions.
		/// </summary>
		private static void ParseStruct_PosterData_Core(Dictionary<string, object> dictionary, ref PosterData target, ref StringBuilder stringBuilder)
		{
			ServerResponseParseHelper.ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "difficulty", ref target.difficulty, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "message", ref target.message, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "cast_name", ref target.cast_name, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_open", ref target.is_open, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_active", ref target.is_active, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_active_once", ref target.is_active_once, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_clear", ref target.is_clear, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "comp_prize_type", ref target.comp_prize_type, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "comp_prize_id", ref target.comp_prize_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "comp_prize_num", ref target.comp_prize_num, ref stringBuilder);
			// If poster_mission_list is absent, the nested call appends convert error
			// poster_mission_list and leaves target.poster_mission_list at the new PosterData's
			// constructor value. The nested call returns normally, so clear_mission_id_list is
			// still parsed afterward.
			ParseStructArray_MissionData(dictionary, "poster_mission_list", ref target.poster_mission_list, ref stringBuilder);
			// clear_mission_id_list is a plain list of numbers and goes through ParseIntArray, not
			// through a struct parser.
			ServerResponseParseHelper.ParseIntArray(dictionary, "clear_mission_id_list", ref target.clear_mission_id_list, ref stringBuilder);
		}
		public static void ParseStruct_PosterData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PosterData target, ref StringBuilder stringBuilder)
		{
			ParseStruct_PosterData(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Lookup-then-construct wrapper for PosterData. Because target is reset here, a poster
		/// parsed twice never keeps the mission array from the first parse when the second response
		/// lacks poster_mission_list.
		/// </summary>
		public static void ParseStruct_PosterData(Dictionary<string, object> dictionary, string stName, ref PosterData target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				target = new PosterData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
				ParseStruct_PosterData_Core(dictionary2, ref target, ref stringBuilder);
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArray_PosterData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PosterData[] target, ref StringBuilder stringBuilder)
		{
			ParseStructArray_PosterData(dictionary, stName, ref target, ref stringBuilder);
		}
		public static void ParseStructArray_PosterData(Dictionary<string, object> dictionary, string stName, ref PosterData[] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				List<object> list = (List<object>)dictionary[stName];
				target = new PosterData[list.Count];
				int num = 0;
				foreach (object current in list)
				{
					target[num] = new PosterData();
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>)current;
					ParseStruct_PosterData_Core(dictionary2, ref target[num], ref stringBuilder);
					num++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_PosterData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PosterData[][] target, ref StringBuilder stringBuilder)
		{
			ParseStructArrayArray_PosterData(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Each inner element is parsed by PosterData's Core routine, which builds its own
		/// MissionData array. One call here can therefore produce three levels: rows, posters in
		/// each row, and missions in each poster.
		/// </summary>
		public static void ParseStructArrayArray_PosterData(Dictionary<string, object> dictionary, string stName, ref PosterData[][] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				List<object> list = (List<object>)dictionary[stName];
				target = new PosterData[list.Count][];
				int num = 0;
				foreach (object current in list)
				{
					List<object> list2 = (List<object>)current;
					target[num] = new PosterData[list2.Count];
					int num2 = 0;
					foreach (object current2 in list2)
					{
						target[num][num2] = new PosterData();
						Dictionary<string, object> dictionary2 = (Dictionary<string, object>)current2;
						ParseStruct_PosterData_Core(dictionary2, ref target[num][num2], ref stringBuilder);
						num2++;
					}
					num++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		private static void ParseStruct_TravelEventAreaData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref TravelEventAreaData target, ref StringBuilder stringBuilder)
		{
			ParseStruct_TravelEventAreaData_Core(dictionary, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Fills a TravelEventAreaData. The two prize lists are read by ParseStructArray_PrizeData
		/// under separate keys, so a response can carry one without the other, and each absent list
		/// logs its own convert error line.
		/// </summary>
		private static void ParseStruct_TravelEventAreaData_Core(Dictionary<string, object> dictionary, ref TravelEventAreaData target, ref StringBuilder stringBuilder)
		{
			ServerResponseParseHelper.ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_clear", ref target.is_clear, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_sub_comp", ref target.is_sub_comp, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_clear_now", ref target.is_clear_now, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_sub_comp_now", ref target.is_sub_comp_now, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_active", ref target.is_active, ref stringBuilder);
			// active_month and active_date are read as two separate ints. They are not combined
			// into a date value here.
			ServerResponseParseHelper.ParseInt(dictionary, "active_month", ref target.active_month, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "active_date", ref target.active_date, ref stringBuilder);
			ParseStructArray_PrizeData(dictionary, "prize_data_list", ref target.prize_data_list, ref stringBuilder);
			ParseStructArray_PrizeData(dictionary, "sub_prize_data_list", ref target.sub_prize_data_list, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "area_clear_message", ref target.area_clear_message, ref stringBuilder);
		}
		public static void ParseStruct_TravelEventAreaData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref TravelEventAreaData target, ref StringBuilder stringBuilder)
		{
			ParseStruct_TravelEventAreaData(dictionary, stName, ref target, ref stringBuilder);
		}
		public static void ParseStruct_TravelEventAreaData(Dictionary<string, object> dictionary, string stName, ref TravelEventAreaData target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				// Resetting to a new instance here also resets both prize lists, so a later
				// response without prize_data_list cannot inherit the earlier list.
				target = new TravelEventAreaData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
				ParseStruct_TravelEventAreaData_Core(dictionary2, ref target, ref stringBuilder);
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArray_TravelEventAreaData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref TravelEventAreaData[] target, ref StringBuilder stringBuilder)
		{
			ParseStructArray_TravelEventAreaData(dictionary, stName, ref target, ref stringBuilder);
		}
		public static void ParseStructArray_TravelEventAreaData(Dictionary<string, object> dictionary, string stName, ref TravelEventAreaData[] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				List<object> list = (List<object>)dictionary[stName];
				target = new TravelEventAreaData[list.Count];
				int num = 0;
				foreach (object current in list)
				{
					target[num] = new TravelEventAreaData();
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>)current;
					ParseStruct_TravelEventAreaData_Core(dictionary2, ref target[num], ref stringBuilder);
					num++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_TravelEventAreaData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref TravelEventAreaData[][] target, ref StringBuilder stringBuilder)
		{
			ParseStructArrayArray_TravelEventAreaData(dictionary, stName, ref target, ref stringBuilder);
		}
		public static void ParseStructArrayArray_TravelEventAreaData(Dictionary<string, object> dictionary, string stName, ref TravelEventAreaData[][] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				List<object> list = (List<object>)dictionary[stName];
				// Same jagged pattern as the other types: each row's length comes from its own
				// inner list, and every element is filled by the area Core routine, which in turn
				// parses its prize lists.
				target = new TravelEventAreaData[list.Count][];
				int num = 0;
				foreach (object current in list)
				{
					List<object> list2 = (List<object>)current;
					target[num] = new TravelEventAreaData[list2.Count];
					int num2 = 0;
					foreach (object current2 in list2)
					{
						target[num][num2] = new TravelEventAreaData();
						Dictionary<string, object> dictionary2 = (Dictionary<string, object>)current2;
						ParseStruct_TravelEventAreaData_Core(dictionary2, ref target[num][num2], ref stringBuilder);
						num2++;
					}
					num++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		private static void ParseStruct_TravelEventStageData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref TravelEventStageData target, ref StringBuilder stringBuilder)
		{
			ParseStruct_TravelEventStageData_Core(dictionary, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Fills a TravelEventStageData. It holds two single PrizeData values read with
		/// ParseStruct_PrizeData, and a list of sub-missions read with
		/// ParseStructArray_TravelEventSubMissionData, whose items are filled by the sub-mission
		/// Core routine further down.
		/// </summary>
		private static void ParseStruct_TravelEventStageData_Core(Dictionary<string, object> dictionary, ref TravelEventStageData target, ref StringBuilder stringBuilder)
		{
			ServerResponseParseHelper.ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "stage_id", ref target.stage_id, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "message", ref target.message, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "count_type", ref target.count_type, ref stringBuilder);
			// old_value, bonus_value, value and clear_value are copied as four independent ints.
			// Nothing here derives one from another or checks their order.
			ServerResponseParseHelper.ParseInt(dictionary, "old_value", ref target.old_value, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "bonus_value", ref target.bonus_value, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "value", ref target.value, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "clear_value", ref target.clear_value, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_active", ref target.is_active, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_special", ref target.is_special, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_clear", ref target.is_clear, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_sub_comp", ref target.is_sub_comp, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_clear_now", ref target.is_clear_now, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_sub_comp_now", ref target.is_sub_comp_now, ref stringBuilder);
			// prize_data and sub_prize_data are single nested objects, not lists, so each key must
			// hold a dictionary. If one is missing, that field keeps the new stage's constructor
			// value, and the next parse still runs.
			ParseStruct_PrizeData(dictionary, "prize_data", ref target.prize_data, ref stringBuilder);
			ParseStruct_PrizeData(dictionary, "sub_prize_data", ref target.sub_prize_data, ref stringBuilder);
			// sub_mission_list is parsed last. Its items carry their own area_id and stage_id
			// keys, and each sub-mission's values come only from its own dictionary, never from
			// the enclosing stage.
			ParseStructArray_TravelEventSubMissionData(dictionary, "sub_mission_list", ref target.sub_mission_list, ref stringBuilder);
		}
		public static void ParseStruct_TravelEventStageData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref TravelEventStageData target, ref StringBuilder stringBuilder)
		{
			ParseStruct_TravelEventStageData(dictionary, stName, ref target, ref stringBuilder);
		}
		public static void ParseStruct_TravelEventStageData(Dictionary<string, object> dictionary, string stName, ref TravelEventStageData target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				target = new TravelEventStageData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
				ParseStruct_TravelEventStageData_Core(dictionary2, ref target, ref stringBuilder);
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArray_TravelEventStageData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref TravelEventStageData[] target, ref StringBuilder stringBuilder)
		{
			ParseStructArray_TravelEventStageData(dictionary, stName, ref target, ref stringBuilder);
		}
		public static void ParseStructArray_TravelEventStageData(Dictionary<string, object> dictionary, string stName, ref TravelEventStageData[] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				List<object> list = (List<object>)dictionary[stName];
				// Each stage built here runs the full stage Core routine, so one list item can add
				// several error lines: for its fields, both prizes and its sub-mission list.
				target = new TravelEventStageData[list.Count];
				int num = 0;
				foreach (object current in list)
				{
					target[num] = new TravelEventStageData();
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>)current;
					ParseStruct_TravelEventStageData_Core(dictionary2, ref target[num], ref stringBuilder);
					num++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_TravelEventStageData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref TravelEventStageData[][] target, ref StringBuilder stringBuilder)
		{
			ParseStructArrayArray_TravelEventStageData(dictionary, stName, ref target, ref stringBuilder);
		}
		public static void ParseStructArrayArray_TravelEventStageData(Dictionary<string, object> dictionary, string stName, ref TravelEventStageData[][] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				List<object> list = (List<object>)dictionary[stName];
				// Rows of stages: each stage in turn builds its nested prizes and sub-mission
				// array, so errors from every level collect in the one StringBuilder in traversal
				// order.
				target = new TravelEventStageData[list.Count][];
				int num = 0;
				foreach (object current in list)
				{
					List<object> list2 = (List<object>)current;
					target[num] = new TravelEventStageData[list2.Count];
					int num2 = 0;
					foreach (object current2 in list2)
					{
						target[num][num2] = new TravelEventStageData();
						Dictionary<string, object> dictionary2 = (Dictionary<string, object>)current2;
						ParseStruct_TravelEventStageData_Core(dictionary2, ref target[num][num2], ref stringBuilder);
						num2++;
					}
					num++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		private static void ParseStruct_TravelEventSubMissionData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref TravelEventSubMissionData target, ref StringBuilder stringBuilder)
		{
			ParseStruct_TravelEventSubMissionData_Core(dictionary, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Fills a TravelEventSubMissionData from a flat dictionary with no nested objects. It is
		/// the innermost step when a stage's sub-mission list is parsed.
		/// </summary>
		private static void ParseStruct_TravelEventSubMissionData_Core(Dictionary<string, object> dictionary, ref TravelEventSubMissionData target, ref StringBuilder stringBuilder)
		{
			ServerResponseParseHelper.ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "stage_id", ref target.stage_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "sub_mission_id", ref target.sub_mission_id, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "message", ref target.message, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "count_type", ref target.count_type, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "old_value", ref target.old_value, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "bonus_value", ref target.bonus_value, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "value", ref target.value, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "clear_value", ref target.clear_value, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_clear", ref target.is_clear, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_clear_now", ref target.is_clear_now, ref stringBuilder);
		}
		public static void ParseStruct_TravelEventSubMissionData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref TravelEventSubMissionData target, ref StringBuilder stringBuilder)
		{
			ParseStruct_TravelEventSubMissionData(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Lookup-then-construct wrapper for a single sub-mission. An absent key leaves target as
		/// passed in and logs convert error followed by the key.
		/// </summary>
		public static void ParseStruct_TravelEventSubMissionData(Dictionary<string, object> dictionary, string stName, ref TravelEventSubMissionData target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				target = new TravelEventSubMissionData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
				ParseStruct_TravelEventSubMissionData_Core(dictionary2, ref target, ref stringBuilder);
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArray_TravelEventSubMissionData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref TravelEventSubMissionData[] target, ref StringBuilder stringBuilder)
		{
			ParseStructArray_TravelEventSubMissionData(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Builds one TravelEventSubMissionData per list item, in order. An empty sub_mission_list
		/// gives a stage a zero-length array. That differs from an absent key, where the stage
		/// keeps its constructor value and convert error sub_mission_list is logged.
		/// </summary>
		public static void ParseStructArray_TravelEventSubMissionData(Dictionary<string, object> dictionary, string stName, ref TravelEventSubMissionData[] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName))
			{
				List<object> list = (List<object>)dictionary[stName];
				target = new TravelEventSubMissionData[list.Count];
				int num = 0;
				foreach (object current in list)
				{
					// A fresh instance per slot keeps values from one sub-mission dictionary out
					// of the next before Core writes through the slot.
					target[num] = new TravelEventSubMissionData();
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>)current;
					ParseStruct_TravelEventSubMissionData_Core(dictionary2, ref target[num], ref stringBuilder);
					num++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
	}
}
