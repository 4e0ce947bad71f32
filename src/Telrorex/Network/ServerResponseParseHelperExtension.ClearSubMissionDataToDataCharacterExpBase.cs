/*
 * Converts decoded server response data, made of string-keyed dictionaries and object lists, into
 * typed records and response objects. For each record type a private Core method copies named keys
 * into fields. Single, array and jagged-array methods look up one key, allocate the result, and
 * call Core once per element. When a looked-up key is absent, these methods append a "convert
 * error" line to a shared StringBuilder rather than throwing. The ParseClass coroutines fill one
 * response object in steps, yielding between steps, and most public methods also have a
 * ServerResponseParseHelper extension overload that forwards to the static one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Telrorex.Network;


namespace Telrorex.Network
{
public static partial class ServerResponseParseHelperExtension
{
	/// <summary>
	/// Reads stName as a list of per-element dictionaries and replaces target with a new
	/// ClearSubMissionData array. When the key is present, whatever target held before is
	/// discarded. When it is absent, target is left exactly as the caller passed it, and only an
	/// error line is added.
	/// </summary>
	public static void ParseStructArray_ClearSubMissionData(System.Collections.Generic.Dictionary<string, object> dictionary,
							string stName,
							ref ClearSubMissionData[] target
							, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// The explicit cast throws InvalidCastException if the value under stName is anything
			// other than a List<object>, so a present key of the wrong shape is not reported
			// through stringBuilder.
			List<object> list = (List<object>)dictionary[stName];
			// Sizing the array to list.Count lets cnt index it in foreach order. For example,
			// three entries give length 3 and cnt runs 0, 1, 2, ending at 3. An empty list yields
			// a zero-length array, not null.
			target = new ClearSubMissionData[list.Count];
			int cnt = 0;
			foreach(object li in list)
			{
				// Each slot gets a fresh instance before Core runs, so Core writes into a new
				// value rather than whatever default the slot held.
				target[cnt] = new ClearSubMissionData();
				// Every element must itself be a Dictionary<string, object>. Any other element
				// type makes this cast throw partway through, leaving target holding only the
				// slots filled so far.
				Dictionary<string, object> diDa = (Dictionary<string, object>)li;
				// The slot is passed by ref so Core writes straight into the array element. The
				// same stringBuilder is passed on, so messages from all elements pile up in one
				// place.
				ParseStruct_ClearSubMissionData_Core(diDa, ref target[cnt], ref stringBuilder);
				++cnt;
			}
		}
		else
		{
			// The message names only the missing key. For stName "clear_list" the added line would
			// read "convert error clear_list".
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Forwards to the static overload so callers holding a ServerResponseParseHelper can use
	/// extension-method syntax. The result and the error handling are identical either way.
	/// </summary>
	public static void ParseStructArrayArray_ClearSubMissionData(this Framework.ServerResponseParseHelper helper,
						System.Collections.Generic.Dictionary<string, object> dictionary,
						string stName,
						ref ClearSubMissionData[][] target
						, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStructArrayArray_ClearSubMissionData(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Reads stName as a list of lists of dictionaries and builds a jagged array with one row per
	/// inner list. For example, [[a, b], [], [c]] becomes three rows of lengths 2, 0 and 1.
	/// </summary>
	public static void ParseStructArrayArray_ClearSubMissionData(System.Collections.Generic.Dictionary<string, object> dictionary,
							string stName,
							ref ClearSubMissionData[][] target
							, ref System.Text.StringBuilder stringBuilder)
	{
		// A missing key leaves target unchanged and adds one error line, just as the one-level
		// array method does.
		if (dictionary.ContainsKey(stName))
		{
			List<object> list1 = (List<object>)dictionary[stName];
			// Only the outer dimension is known here. Each row is allocated later, once its own
			// inner list has been read.
			target = new ClearSubMissionData[list1.Count][];
			int cnt1 = 0;
			// Declaring the loop variable as List<object> makes foreach cast each outer element.
			// An element that is not a List<object> throws InvalidCastException at this point.
			foreach (List<object> list2 in list1)
			{
				// Rows are sized independently, so the result is jagged, not rectangular. An empty
				// inner list gives an empty row rather than a null one.
				target[cnt1] = new ClearSubMissionData[list2.Count];
				int cnt2 = 0;
				foreach(object li in list2)
				{
					// A fresh instance is created per cell before Core fills it, for the same
					// reason as in the one-level array method.
					target[cnt1][cnt2] = new ClearSubMissionData();
					Dictionary<string, object> diDa = (Dictionary<string, object>)li;
					ParseStruct_ClearSubMissionData_Core(diDa, ref target[cnt1][cnt2], ref stringBuilder);
					++cnt2;
				}
				// cnt1 advances only after the whole inner row is filled, keeping row index and
				// outer list position in step.
				++cnt1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
		/// <summary>
		/// This extension form of the Core parser only forwards to the static Core overload.
		/// </summary>
		private static void ParseStruct_PickupOrderData_Core(this Framework.ServerResponseParseHelper helper,
														System.Collections.Generic.Dictionary<string, object> dictionary,
														ref PickupOrderData target
														, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStruct_PickupOrderData_Core(dictionary, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Copies the index, message and clear_flg keys, then a nested OrderCharacterData, from one
	/// element dictionary into target in a fixed order. It does not check the dictionary itself.
	/// What happens for each absent or mistyped key is left to the individual Parse calls.
	/// </summary>
	private static void ParseStruct_PickupOrderData_Core(System.Collections.Generic.Dictionary<string, object> dictionary,
														ref PickupOrderData target
														, ref System.Text.StringBuilder stringBuilder)
	{
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "index", ref target.index, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "clear_flg", ref target.clear_flg, ref stringBuilder);
		// The nested record is read from this element's own dictionary under
		// "order_character_data", not from the outer response. Its messages go into the same
		// builder.
		ParseStruct_OrderCharacterData(dictionary, "order_character_data", ref target.order_character_data, ref stringBuilder);
	}
	
	/// <summary>
	/// Extension-syntax entry point for a single PickupOrderData. It forwards unchanged.
	/// </summary>
	public static void ParseStruct_PickupOrderData(this Framework.ServerResponseParseHelper helper,
													System.Collections.Generic.Dictionary<string, object> dictionary,
													string stName,
													ref PickupOrderData target
													, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStruct_PickupOrderData(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Parses one PickupOrderData stored as a nested dictionary under stName. If the key is
	/// missing, target is untouched and an error line is added. If the value is not a
	/// Dictionary&lt;string, object&gt;, the cast throws.
	/// </summary>
	public static void ParseStruct_PickupOrderData(System.Collections.Generic.Dictionary<string, object> dictionary,
													string stName,
													ref PickupOrderData target
													, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// The result starts from a new instance, not the caller's previous value, before Core
			// writes the parsed fields.
			target = new PickupOrderData();
			Dictionary<string, object> diDa = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_PickupOrderData_Core(diDa, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Extension-syntax entry point for PickupOrderData arrays.
	/// </summary>
	public static void ParseStructArray_PickupOrderData(this Framework.ServerResponseParseHelper helper,
						System.Collections.Generic.Dictionary<string, object> dictionary,
						string stName,
						ref PickupOrderData[] target
						, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStructArray_PickupOrderData(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Same shape as the other one-level array parsers: the list length fixes the array length, and
	/// each element dictionary is handed to the PickupOrderData Core.
	/// </summary>
	public static void ParseStructArray_PickupOrderData(System.Collections.Generic.Dictionary<string, object> dictionary,
							string stName,
							ref PickupOrderData[] target
							, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new PickupOrderData[list.Count];
			int cnt = 0;
			foreach(object li in list)
			{
				target[cnt] = new PickupOrderData();
				Dictionary<string, object> diDa = (Dictionary<string, object>)li;
				ParseStruct_PickupOrderData_Core(diDa, ref target[cnt], ref stringBuilder);
				++cnt;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Extension-syntax entry point for jagged PickupOrderData arrays.
	/// </summary>
	public static void ParseStructArrayArray_PickupOrderData(this Framework.ServerResponseParseHelper helper,
						System.Collections.Generic.Dictionary<string, object> dictionary,
						string stName,
						ref PickupOrderData[][] target
						, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStructArrayArray_PickupOrderData(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Builds a jagged PickupOrderData array from a list of lists. Each inner list sets the length
	/// of its own row.
	/// </summary>
	public static void ParseStructArrayArray_PickupOrderData(System.Collections.Generic.Dictionary<string, object> dictionary,
							string stName,
							ref PickupOrderData[][] target
							, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list1 = (List<object>)dictionary[stName];
			target = new PickupOrderData[list1.Count][];
			int cnt1 = 0;
			// Each outer element must be a List<object>, or the implicit foreach cast throws.
			foreach (List<object> list2 in list1)
			{
				target[cnt1] = new PickupOrderData[list2.Count];
				int cnt2 = 0;
				foreach(object li in list2)
				{
					target[cnt1][cnt2] = new PickupOrderData();
					Dictionary<string, object> diDa = (Dictionary<string, object>)li;
					ParseStruct_PickupOrderData_Core(diDa, ref target[cnt1][cnt2], ref stringBuilder);
					++cnt2;
				}
				++cnt1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
		/// <summary>
		/// The extension form only forwards to the static UserData Core.
		/// </summary>
		private static void ParseStruct_UserData_Core(this Framework.ServerResponseParseHelper helper,
														System.Collections.Generic.Dictionary<string, object> dictionary,
														ref UserData target
														, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStruct_UserData_Core(dictionary, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Copies 19 keys into a UserData. "score" and "tutorial_flag" go through ParseLong,
	/// "account_id" and "name" through ParseString, and the other 15 through ParseInt. The key
	/// strings must match the server's names exactly. Renaming a field here without renaming its
	/// key would change which value it receives.
	/// </summary>
	private static void ParseStruct_UserData_Core(System.Collections.Generic.Dictionary<string, object> dictionary,
														ref UserData target
														, ref System.Text.StringBuilder stringBuilder)
	{
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseString(dictionary, "account_id", ref target.account_id, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "coin", ref target.coin, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "coin_buy", ref target.coin_buy, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "coin_free", ref target.coin_free, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		// "score" is read as a long rather than an int, so values beyond the int range are kept
		// whole.
		Framework.ServerResponseParseHelper.ParseLong(dictionary, "score", ref target.score, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "player_rank", ref target.player_rank, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "player_exp", ref target.player_exp, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "player_need_exp", ref target.player_need_exp, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "player_total_exp", ref target.player_total_exp, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "player_rank_max", ref target.player_rank_max, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "cp", ref target.cp, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "cp_buy", ref target.cp_buy, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "cp_free", ref target.cp_free, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "use_character_id", ref target.use_character_id, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "tutorial_step", ref target.tutorial_step, ref stringBuilder);
		// "tutorial_flag" is likewise read as a long, unlike "tutorial_step" and
		// "tutorial_chara_id", which are ints.
		Framework.ServerResponseParseHelper.ParseLong(dictionary, "tutorial_flag", ref target.tutorial_flag, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "tutorial_chara_id", ref target.tutorial_chara_id, ref stringBuilder);
	}
	
	/// <summary>
	/// Extension-syntax entry point for a single UserData.
	/// </summary>
	public static void ParseStruct_UserData(this Framework.ServerResponseParseHelper helper,
													System.Collections.Generic.Dictionary<string, object> dictionary,
													string stName,
													ref UserData target
													, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStruct_UserData(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Parses one UserData under stName into a fresh instance. If the key is missing, target keeps
	/// its old value and an error line is added.
	/// </summary>
	public static void ParseStruct_UserData(System.Collections.Generic.Dictionary<string, object> dictionary,
													string stName,
													ref UserData target
													, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new UserData();
			Dictionary<string, object> diDa = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_UserData_Core(diDa, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Extension-syntax entry point for UserData arrays.
	/// </summary>
	public static void ParseStructArray_UserData(this Framework.ServerResponseParseHelper helper,
						System.Collections.Generic.Dictionary<string, object> dictionary,
						string stName,
						ref UserData[] target
						, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStructArray_UserData(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// One UserData per list entry, in list order. An empty list produces an empty array.
	/// </summary>
	public static void ParseStructArray_UserData(System.Collections.Generic.Dictionary<string, object> dictionary,
							string stName,
							ref UserData[] target
							, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new UserData[list.Count];
			int cnt = 0;
			foreach(object li in list)
			{
				target[cnt] = new UserData();
				Dictionary<string, object> diDa = (Dictionary<string, object>)li;
				ParseStruct_UserData_Core(diDa, ref target[cnt], ref stringBuilder);
				++cnt;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Extension-syntax entry point for jagged UserData arrays.
	/// </summary>
	public static void ParseStructArrayArray_UserData(this Framework.ServerResponseParseHelper helper,
						System.Collections.Generic.Dictionary<string, object> dictionary,
						string stName,
						ref UserData[][] target
						, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStructArrayArray_UserData(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Builds UserData rows from a list of lists. Row lengths follow the inner list sizes.
	/// </summary>
	public static void ParseStructArrayArray_UserData(System.Collections.Generic.Dictionary<string, object> dictionary,
							string stName,
							ref UserData[][] target
							, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list1 = (List<object>)dictionary[stName];
			target = new UserData[list1.Count][];
			int cnt1 = 0;
			foreach (List<object> list2 in list1)
			{
				target[cnt1] = new UserData[list2.Count];
				int cnt2 = 0;
				foreach(object li in list2)
				{
					target[cnt1][cnt2] = new UserData();
					Dictionary<string, object> diDa = (Dictionary<string, object>)li;
					ParseStruct_UserData_Core(diDa, ref target[cnt1][cnt2], ref stringBuilder);
					++cnt2;
				}
				++cnt1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
		/// <summary>
		/// The extension form only forwards to the static RankingHistory Core.
		/// </summary>
		private static void ParseStruct_RankingHistory_Core(this Framework.ServerResponseParseHelper helper,
														System.Collections.Generic.Dictionary<string, object> dictionary,
														ref RankingHistory target
														, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStruct_RankingHistory_Core(dictionary, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Copies four keys into a RankingHistory: two strings, "rank" as an int and "score" as a long.
	/// The PersonalData Core also relies on this method for its history lists.
	/// </summary>
	private static void ParseStruct_RankingHistory_Core(System.Collections.Generic.Dictionary<string, object> dictionary,
														ref RankingHistory target
														, ref System.Text.StringBuilder stringBuilder)
	{
		Framework.ServerResponseParseHelper.ParseString(dictionary, "name_month", ref target.name_month, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseString(dictionary, "name_week", ref target.name_week, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseLong(dictionary, "score", ref target.score, ref stringBuilder);
	}
	
	/// <summary>
	/// Extension-syntax entry point for a single RankingHistory.
	/// </summary>
	public static void ParseStruct_RankingHistory(this Framework.ServerResponseParseHelper helper,
													System.Collections.Generic.Dictionary<string, object> dictionary,
													string stName,
													ref RankingHistory target
													, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStruct_RankingHistory(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Parses one RankingHistory under stName into a fresh instance, or adds an error line and
	/// leaves target unchanged if the key is missing.
	/// </summary>
	public static void ParseStruct_RankingHistory(System.Collections.Generic.Dictionary<string, object> dictionary,
													string stName,
													ref RankingHistory target
													, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new RankingHistory();
			Dictionary<string, object> diDa = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_RankingHistory_Core(diDa, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Extension-syntax entry point for RankingHistory arrays.
	/// </summary>
	public static void ParseStructArray_RankingHistory(this Framework.ServerResponseParseHelper helper,
						System.Collections.Generic.Dictionary<string, object> dictionary,
						string stName,
						ref RankingHistory[] target
						, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStructArray_RankingHistory(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// The PersonalData Core calls this directly, once for each of its two history lists.
	/// </summary>
	public static void ParseStructArray_RankingHistory(System.Collections.Generic.Dictionary<string, object> dictionary,
							string stName,
							ref RankingHistory[] target
							, ref System.Text.StringBuilder stringBuilder)
	{
		// When a history list key is missing from a PersonalData dictionary, this branch leaves
		// that field as it was and adds one error line naming the list.
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new RankingHistory[list.Count];
			int cnt = 0;
			foreach(object li in list)
			{
				target[cnt] = new RankingHistory();
				Dictionary<string, object> diDa = (Dictionary<string, object>)li;
				ParseStruct_RankingHistory_Core(diDa, ref target[cnt], ref stringBuilder);
				++cnt;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Extension-syntax entry point for jagged RankingHistory arrays.
	/// </summary>
	public static void ParseStructArrayArray_RankingHistory(this Framework.ServerResponseParseHelper helper,
						System.Collections.Generic.Dictionary<string, object> dictionary,
						string stName,
						ref RankingHistory[][] target
						, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStructArrayArray_RankingHistory(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Builds RankingHistory rows from a list of lists, each row sized by its inner list.
	/// </summary>
	public static void ParseStructArrayArray_RankingHistory(System.Collections.Generic.Dictionary<string, object> dictionary,
							string stName,
							ref RankingHistory[][] target
							, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list1 = (List<object>)dictionary[stName];
			target = new RankingHistory[list1.Count][];
			int cnt1 = 0;
			foreach (List<object> list2 in list1)
			{
				target[cnt1] = new RankingHistory[list2.Count];
				int cnt2 = 0;
				foreach(object li in list2)
				{
					target[cnt1][cnt2] = new RankingHistory();
					Dictionary<string, object> diDa = (Dictionary<string, object>)li;
					ParseStruct_RankingHistory_Core(diDa, ref target[cnt1][cnt2], ref stringBuilder);
					++cnt2;
				}
				++cnt1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
		/// <summary>
		/// The extension form only forwards to the static PersonalData Core.
		/// </summary>
		private static void ParseStruct_PersonalData_Core(this Framework.ServerResponseParseHelper helper,
														System.Collections.Generic.Dictionary<string, object> dictionary,
														ref PersonalData target
														, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStruct_PersonalData_Core(dictionary, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Copies the scalar keys first, then two nested RankingHistory lists, all from the same
	/// element dictionary. Every message, including those from the nested lists, lands in the one
	/// stringBuilder. Its output for a whole PersonalData can therefore contain several lines.
	/// </summary>
	private static void ParseStruct_PersonalData_Core(System.Collections.Generic.Dictionary<string, object> dictionary,
														ref PersonalData target
														, ref System.Text.StringBuilder stringBuilder)
	{
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "player_level", ref target.player_level, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "leader_character_id", ref target.leader_character_id, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "leader_character_level", ref target.leader_character_level, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseString(dictionary, "invite_id", ref target.invite_id, ref stringBuilder);
		// "high_score" is read as a long, matching the long score fields in UserData and
		// RankingHistory.
		Framework.ServerResponseParseHelper.ParseLong(dictionary, "high_score", ref target.high_score, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "play_count", ref target.play_count, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "max_combo", ref target.max_combo, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "have_character_num", ref target.have_character_num, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "clear_mission_num", ref target.clear_mission_num, ref stringBuilder);
		// The weekly and rival lists are parsed independently. A missing weekly list does not stop
		// the rival list from being read, and each absence adds its own error line.
		ParseStructArray_RankingHistory(dictionary, "weekly_ranking_history", ref target.weekly_ranking_history, ref stringBuilder);
		ParseStructArray_RankingHistory(dictionary, "rival_ranking_history", ref target.rival_ranking_history, ref stringBuilder);
	}
	
	/// <summary>
	/// Extension-syntax entry point for a single PersonalData.
	/// </summary>
	public static void ParseStruct_PersonalData(this Framework.ServerResponseParseHelper helper,
													System.Collections.Generic.Dictionary<string, object> dictionary,
													string stName,
													ref PersonalData target
													, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStruct_PersonalData(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Parses one PersonalData under stName. The new instance is filled by Core, including its two
	/// history arrays.
	/// </summary>
	public static void ParseStruct_PersonalData(System.Collections.Generic.Dictionary<string, object> dictionary,
													string stName,
													ref PersonalData target
													, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new PersonalData();
			Dictionary<string, object> diDa = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_PersonalData_Core(diDa, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Extension-syntax entry point for PersonalData arrays.
	/// </summary>
	public static void ParseStructArray_PersonalData(this Framework.ServerResponseParseHelper helper,
						System.Collections.Generic.Dictionary<string, object> dictionary,
						string stName,
						ref PersonalData[] target
						, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStructArray_PersonalData(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Each list entry becomes one PersonalData, and each one in turn parses its own two history
	/// lists.
	/// </summary>
	public static void ParseStructArray_PersonalData(System.Collections.Generic.Dictionary<string, object> dictionary,
							string stName,
							ref PersonalData[] target
							, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new PersonalData[list.Count];
			int cnt = 0;
			foreach(object li in list)
			{
				target[cnt] = new PersonalData();
				Dictionary<string, object> diDa = (Dictionary<string, object>)li;
				ParseStruct_PersonalData_Core(diDa, ref target[cnt], ref stringBuilder);
				++cnt;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Extension-syntax entry point for jagged PersonalData arrays.
	/// </summary>
	public static void ParseStructArrayArray_PersonalData(this Framework.ServerResponseParseHelper helper,
						System.Collections.Generic.Dictionary<string, object> dictionary,
						string stName,
						ref PersonalData[][] target
						, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStructArrayArray_PersonalData(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Builds PersonalData rows from a list of lists, with nested history parsing repeated for
	/// every cell.
	/// </summary>
	public static void ParseStructArrayArray_PersonalData(System.Collections.Generic.Dictionary<string, object> dictionary,
							string stName,
							ref PersonalData[][] target
							, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list1 = (List<object>)dictionary[stName];
			target = new PersonalData[list1.Count][];
			int cnt1 = 0;
			foreach (List<object> list2 in list1)
			{
				target[cnt1] = new PersonalData[list2.Count];
				int cnt2 = 0;
				foreach(object li in list2)
				{
					target[cnt1][cnt2] = new PersonalData();
					Dictionary<string, object> diDa = (Dictionary<string, object>)li;
					ParseStruct_PersonalData_Core(diDa, ref target[cnt1][cnt2], ref stringBuilder);
					++cnt2;
				}
				++cnt1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
		/// <summary>
		/// The extension form only forwards to the static Award Core.
		/// </summary>
		private static void ParseStruct_Award_Core(this Framework.ServerResponseParseHelper helper,
														System.Collections.Generic.Dictionary<string, object> dictionary,
														ref Award target
														, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStruct_Award_Core(dictionary, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Copies three keys into an Award: "id" and "tap_effect" as ints, "tap_param" as a string.
	/// </summary>
	private static void ParseStruct_Award_Core(System.Collections.Generic.Dictionary<string, object> dictionary,
														ref Award target
														, ref System.Text.StringBuilder stringBuilder)
	{
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "tap_effect", ref target.tap_effect, ref stringBuilder);
		Framework.ServerResponseParseHelper.ParseString(dictionary, "tap_param", ref target.tap_param, ref stringBuilder);
	}
	
	/// <summary>
	/// Extension-syntax entry point for a single Award.
	/// </summary>
	public static void ParseStruct_Award(this Framework.ServerResponseParseHelper helper,
													System.Collections.Generic.Dictionary<string, object> dictionary,
													string stName,
													ref Award target
													, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStruct_Award(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Parses one Award under stName into a fresh instance, or adds an error line if the key is
	/// absent.
	/// </summary>
	public static void ParseStruct_Award(System.Collections.Generic.Dictionary<string, object> dictionary,
													string stName,
													ref Award target
													, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new Award();
			Dictionary<string, object> diDa = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_Award_Core(diDa, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Extension-syntax entry point for Award arrays.
	/// </summary>
	public static void ParseStructArray_Award(this Framework.ServerResponseParseHelper helper,
						System.Collections.Generic.Dictionary<string, object> dictionary,
						string stName,
						ref Award[] target
						, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStructArray_Award(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// One Award per list entry, in order. A present but empty list gives a zero-length array.
	/// </summary>
	public static void ParseStructArray_Award(System.Collections.Generic.Dictionary<string, object> dictionary,
							string stName,
							ref Award[] target
							, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new Award[list.Count];
			int cnt = 0;
			foreach(object li in list)
			{
				target[cnt] = new Award();
				Dictionary<string, object> diDa = (Dictionary<string, object>)li;
				ParseStruct_Award_Core(diDa, ref target[cnt], ref stringBuilder);
				++cnt;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Extension-syntax entry point for jagged Award arrays.
	/// </summary>
	public static void ParseStructArrayArray_Award(this Framework.ServerResponseParseHelper helper,
						System.Collections.Generic.Dictionary<string, object> dictionary,
						string stName,
						ref Award[][] target
						, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStructArrayArray_Award(dictionary, stName, ref target, ref stringBuilder);
	}
	
	/// <summary>
	/// Builds Award rows from a list of lists. The row count equals the outer list length.
	/// </summary>
	public static void ParseStructArrayArray_Award(System.Collections.Generic.Dictionary<string, object> dictionary,
							string stName,
							ref Award[][] target
							, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list1 = (List<object>)dictionary[stName];
			target = new Award[list1.Count][];
			int cnt1 = 0;
			foreach (List<object> list2 in list1)
			{
				target[cnt1] = new Award[list2.Count];
				int cnt2 = 0;
				foreach(object li in list2)
				{
					target[cnt1][cnt2] = new Award();
					Dictionary<string, object> diDa = (Dictionary<string, object>)li;
					ParseStruct_Award_Core(diDa, ref target[cnt1][cnt2], ref stringBuilder);
					++cnt2;
				}
				++cnt1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	
/// <summary>
/// ServerWebResponse通信結果解析(アトムアトム友達紹介受け取り)
/// </summary>
        public static IEnumerator ParseClass_AtomAtomInviteResponse(this Framework.ServerResponseParseHelper helper,
											System.Collections.Generic.Dictionary<string, object> dictionary,
											AtomAtomInviteResponse target
)
	{
		// Yields the inner enumerator instead of iterating it. When this runs as a Unity
		// coroutine, the nested enumerator runs to completion before this one finishes. As with
		// any C# iterator, nothing is parsed until the enumerator is advanced.
		yield return ParseClass_AtomAtomInviteResponse(dictionary, target);
	}
	
/// <summary>
/// ServerWebResponse通信結果解析(アトムアトム友達紹介受け取り)
/// </summary>
	public static IEnumerator ParseClass_AtomAtomInviteResponse(System.Collections.Generic.Dictionary<string, object> dictionary,
											AtomAtomInviteResponse target
)
	{
		// This builder is created per call, so messages from this parse do not mix with those of
		// other calls.
		StringBuilder stringBuilder = new StringBuilder();
		// ParseClass_ServerWebResponse is run on the same dictionary and target before any
		// response-specific key.
		Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		// Under a Unity coroutine, each yield return null resumes on a later frame, spreading the
		// parse over several frames.
		yield return null;
		// "invite_url" is the only response-specific key read here.
		Framework.ServerResponseParseHelper.ParseString(dictionary, "invite_url", ref target.invite_url, ref stringBuilder);
		yield return null;

	}


/// <summary>
/// ServerWebResponse通信結果解析(アトムアトム友達紹介報酬受け取り)
/// </summary>
		public static IEnumerator ParseClass_AtomAtomRewardResponse(this Framework.ServerResponseParseHelper helper,
											System.Collections.Generic.Dictionary<string, object> dictionary,
											AtomAtomRewardResponse target
)
	{
		// Forwards to the static coroutine by yielding its enumerator, so callers can start it
		// from a helper instance.
		yield return ParseClass_AtomAtomRewardResponse(dictionary, target);
	}
	
/// <summary>
/// ServerWebResponse通信結果解析(アトムアトム友達紹介報酬受け取り)
/// </summary>
	public static IEnumerator ParseClass_AtomAtomRewardResponse(System.Collections.Generic.Dictionary<string, object> dictionary,
											AtomAtomRewardResponse target
)
	{
		// One builder collects every message from the base parse, the prize list and the scalar
		// keys.
		StringBuilder stringBuilder = new StringBuilder();
		Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
		// The prize list is parsed after the base fields. A missing "prize_list" key leaves
		// target.prize_list as it was.
		ParseStructArray_PrizeData(dictionary, "prize_list", ref target.prize_list, ref stringBuilder);
		yield return null;
		// "prizepack_id" and "info_msg" follow, each on its own frame step.
		Framework.ServerResponseParseHelper.ParseInt(dictionary, "prizepack_id", ref target.prizepack_id, ref stringBuilder);
		yield return null;
		Framework.ServerResponseParseHelper.ParseString(dictionary, "info_msg", ref target.info_msg, ref stringBuilder);
		yield return null;

	}


/// <summary>
/// ServerWebResponse通信結果解析
/// </summary>
        public static IEnumerator ParseClass_GameCastRankingInfoResponse(this Framework.ServerResponseParseHelper helper,
											System.Collections.Generic.Dictionary<string, object> dictionary,
											GameCastRankingInfoResponse target
)
	{
		// Forwards to the static ranking coroutine by yielding its enumerator.
		yield return ParseClass_GameCastRankingInfoResponse(dictionary, target);
	}
	
/// <summary>
/// ServerWebResponse通信結果解析
/// </summary>
	public static IEnumerator ParseClass_GameCastRankingInfoResponse(System.Collections.Generic.Dictionary<string, object> dictionary,
											GameCastRankingInfoResponse target
)
	{
		// Builder for this parse, passed to every step below.
		StringBuilder stringBuilder = new StringBuilder();
		Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
		// The full ranking list is parsed first, then the caller's own entry as a separate single
		// record.
		ParseStructArray_CastRankingData(dictionary, "event_ranking_list", ref target.event_ranking_list, ref stringBuilder);
		yield return null;
		// "my_ranking" is a single nested dictionary, not a list, so it uses the single-struct
		// parser.
		ParseStruct_CastRankingData(dictionary, "my_ranking", ref target.my_ranking, ref stringBuilder);
		yield return null;

	}


/// <summary>
/// ServerWebResponse通信結果解析(Award一括リクエスト)
/// </summary>
		public static IEnumerator ParseClass_DataAwardBaseResponse(this Framework.ServerResponseParseHelper helper,
											System.Collections.Generic.Dictionary<string, object> dictionary,
											DataAwardBaseResponse target
)
	{
		// Forwards to the static award-list coroutine by yielding its enumerator.
		yield return ParseClass_DataAwardBaseResponse(dictionary, target);
	}
	
/// <summary>
/// ServerWebResponse通信結果解析(Award一括リクエスト)
/// </summary>
	public static IEnumerator ParseClass_DataAwardBaseResponse(System.Collections.Generic.Dictionary<string, object> dictionary,
											DataAwardBaseResponse target
)
	{
		// Local builder shared by the base parse and the list parse.
		StringBuilder stringBuilder = new StringBuilder();
		Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
		// The whole "award_base_list" is converted in one step, without yielding between elements.
		ParseStructArray_AwardBase(dictionary, "award_base_list", ref target.award_base_list, ref stringBuilder);
		yield return null;

	}


/// <summary>
/// ServerWebResponse通信結果解析(Character一括リクエスト)
/// </summary>
		public static IEnumerator ParseClass_DataCharacterBaseResponse(this Framework.ServerResponseParseHelper helper,
											System.Collections.Generic.Dictionary<string, object> dictionary,
											DataCharacterBaseResponse target
)
	{
		// Forwards to the static character-list coroutine by yielding its enumerator.
		yield return ParseClass_DataCharacterBaseResponse(dictionary, target);
	}
	
/// <summary>
/// ServerWebResponse通信結果解析(Character一括リクエスト)
/// </summary>
	public static IEnumerator ParseClass_DataCharacterBaseResponse(System.Collections.Generic.Dictionary<string, object> dictionary,
											DataCharacterBaseResponse target
)
	{
		// Local builder shared by the two steps of this parse.
		StringBuilder stringBuilder = new StringBuilder();
		Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
		// The whole "character_base_list" is converted in a single frame step.
		ParseStructArray_CharacterBase(dictionary, "character_base_list", ref target.character_base_list, ref stringBuilder);
		yield return null;

	}


/// <summary>
/// ServerWebResponse通信結果解析(CharacterExpBase一括リクエスト)
/// </summary>
		public static IEnumerator ParseClass_DataCharacterExpBaseResponse(this Framework.ServerResponseParseHelper helper,
											System.Collections.Generic.Dictionary<string, object> dictionary,
											DataCharacterExpBaseResponse target
)
	{
		// Forwards to the static experience-table coroutine by yielding its enumerator.
		yield return ParseClass_DataCharacterExpBaseResponse(dictionary, target);
	}
	
/// <summary>
/// ServerWebResponse通信結果解析(CharacterExpBase一括リクエスト)
/// </summary>
	public static IEnumerator ParseClass_DataCharacterExpBaseResponse(System.Collections.Generic.Dictionary<string, object> dictionary,
											DataCharacterExpBaseResponse target
)
	{
		// Local builder shared by the base parse and the list parse.
		StringBuilder stringBuilder = new StringBuilder();
		Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
		// "character_exp_base_list" is converted after the base fields. A missing key leaves the
		// field unchanged and adds an error line.
		ParseStructArray_CharacterExpBase(dictionary, "character_exp_base_list", ref target.character_exp_base_list, ref stringBuilder);
		yield return null;

	}

}
}
