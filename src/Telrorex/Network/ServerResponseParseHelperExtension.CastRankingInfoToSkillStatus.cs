using UnityEngine;
using System.Collections.Generic;
//using MaterialInfo = CharacterMaterialInfo.MaterialInfoClass;
//using ItemInfo = CharacterMaterialInfo.ConsumeItemInfo;
using System.Text;
using Framework;

namespace Telrorex.Network
{
	public static partial class ServerResponseParseHelperExtension 
	{
		/// <summary>
		/// Extension form of the core. The helper argument is never read, and the call resolves to
		/// the static overload below, so both entry points produce identical results.
		/// </summary>
		private static void ParseStruct_CastRankingInfo_Core( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CastRankingInfo target, ref StringBuilder stringBuilder )
		{ ParseStruct_CastRankingInfo_Core(dictionary, ref target, ref stringBuilder); }
		/// <summary>
		/// Fills an already constructed CastRankingInfo from the dictionary of one entry, in field
		/// order. It makes no key check of its own, so callers must pass the child dictionary, not
		/// the outer response.
		/// </summary>
		private static void ParseStruct_CastRankingInfo_Core( Dictionary<string, object> dictionary, ref CastRankingInfo target, ref StringBuilder stringBuilder )
		{
			ServerResponseParseHelper.ParseString(dictionary, "term_str", ref target.term_str, ref stringBuilder);
			// The shared helpers get the same builder, so anything they record ends up in the one
			// log alongside the struct-level errors.
			ServerResponseParseHelper.ParseIntArray(dictionary, "ranking_character_id_list", ref target.ranking_character_id_list, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "status", ref target.status, ref stringBuilder);
			// Nested objects go through keyed methods. A missing "fix_ranking_list" or
			// "now_ranking_list" is therefore logged by those callees, and the matching field
			// keeps the value that the fresh CastRankingInfo was created with.
			ParseStruct_BannerData(dictionary, "banner_data", ref target.banner_data, ref stringBuilder);
			// When the key is present, the whole array is replaced, so its length always equals
			// the number of entries in the server list rather than any earlier array's size.
			ParseStructArray_CastRankingFixData(dictionary, "fix_ranking_list", ref target.fix_ranking_list, ref stringBuilder);
			ParseStructArray_NowCastRankingData(dictionary, "now_ranking_list", ref target.now_ranking_list, ref stringBuilder);
		}
		public static void ParseStruct_CastRankingInfo( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CastRankingInfo target, ref StringBuilder stringBuilder )
		{ ParseStruct_CastRankingInfo(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Reads one CastRankingInfo stored under stName. A new instance is created only on a hit,
		/// so fields absent from the child dictionary get the new instance's defaults, never the
		/// caller's old values. On a miss, the caller's target is left exactly as passed in.
		/// </summary>
		public static void ParseStruct_CastRankingInfo( Dictionary<string, object> dictionary, string stName, ref CastRankingInfo target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				// The target is replaced before the core runs, so the core always writes into a
				// fresh object and not into one shared with earlier parses.
				target = new CastRankingInfo ();
				// This is a direct cast. A value that is not a Dictionary<string, object>, such as
				// a list or a number, throws InvalidCastException instead of being logged.
				Dictionary<string, object> childDictionary = (Dictionary<string, object>)dictionary [stName];
				ParseStruct_CastRankingInfo_Core(childDictionary, ref target, ref stringBuilder);
			}
			else
			{
				// The log line is the fixed text plus the key: a missing "info" key appends
				// "convert error info". No exception is raised, so callers must inspect the
				// builder to detect the failure.
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArray_CastRankingInfo( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CastRankingInfo[] target, ref StringBuilder stringBuilder )
		{ ParseStructArray_CastRankingInfo(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Reads a list of objects into a new array sized to the list. Three dictionaries give a
		/// length-3 array filled in list order at slots 0, 1 and 2. An empty list gives a
		/// zero-length array, not null.
		/// </summary>
		public static void ParseStructArray_CastRankingInfo( Dictionary<string, object> dictionary, string stName, ref CastRankingInfo[] target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				// The stored value must be a List<object>. Any other collection type fails this
				// cast with an exception.
				List<object> value = (List<object>)dictionary [stName];
				target = new CastRankingInfo[value.Count];
				// foreach gives no index, so i tracks the slot. If it were not advanced after each
				// element, every entry would overwrite slot 0 and the later slots would keep only
				// the blank instances.
				int i = 0;
				foreach( object componentObject in value )
				{
					// Each slot gets its own instance before the core runs. Passing ref target[i]
					// lets the core write into the array slot itself, so the result sticks whether
					// the type is a class or a struct.
					target[i] = new CastRankingInfo ();
					Dictionary<string, object> childDictionary = (Dictionary<string, object>)componentObject;
					ParseStruct_CastRankingInfo_Core(childDictionary, ref target[i], ref stringBuilder);
					i++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_CastRankingInfo( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CastRankingInfo[][] target, ref StringBuilder stringBuilder )
		{ ParseStructArrayArray_CastRankingInfo(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Reads a list of lists into a jagged array. The outer length comes from the outer list,
		/// and each row is sized from its own inner list. [[a, b], [c]] gives target.Length 2,
		/// target[0].Length 2 and target[1].Length 1, with a, b and c filled in that order.
		/// </summary>
		public static void ParseStructArrayArray_CastRankingInfo( Dictionary<string, object> dictionary, string stName, ref CastRankingInfo[][] target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				List<object> value = (List<object>)dictionary [stName];
				target = new CastRankingInfo[value.Count][];
				int i = 0;
				foreach( object componentObject in value )
				{
					// 'as' turns a non-list element into null, so the Count access here throws
					// NullReferenceException rather than an invalid cast error.
					target[i] = new CastRankingInfo[(componentObject as List<object>).Count];
					// j restarts at zero for every inner list, so column indices are local to each
					// row. This is how rows of different lengths fit.
					int j = 0;
					foreach( object childObject in (componentObject as List<object>) )
					{
						target[i][j] = new CastRankingInfo ();
						Dictionary<string, object> childDictionary = (Dictionary<string, object>)childObject;
						ParseStruct_CastRankingInfo_Core(childDictionary, ref target[i][j], ref stringBuilder);
						j++;
					}
					// The row index advances only after the whole inner list has been copied into
					// target[i].
					i++;
				}
			}
			else
			{
				// A missing key leaves the caller's jagged array untouched, including any rows it
				// already had.
				stringBuilder.AppendLine("convert error " + stName);
			}
		}

		/// <summary>
		/// Extension wrapper that ignores the helper, like the others in this file.
		/// </summary>
		private static void ParseStruct_CastRankingFixData_Core( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CastRankingFixData target, ref StringBuilder stringBuilder )
		{ ParseStruct_CastRankingFixData_Core(dictionary, ref target, ref stringBuilder); }
		/// <summary>
		/// Copies one fixed ranking record. score is read as a long, while character_id and rank
		/// are ints, so changing a field's type means changing the matching helper call as well.
		/// </summary>
		private static void ParseStruct_CastRankingFixData_Core( Dictionary<string, object> dictionary, ref CastRankingFixData target, ref StringBuilder stringBuilder )
		{
			ServerResponseParseHelper.ParseInt(dictionary, "character_id", ref target.character_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
			ServerResponseParseHelper.ParseLong(dictionary, "score", ref target.score, ref stringBuilder);
			// Prize data goes through its own keyed parser, which decides what happens when
			// "prize" is absent.
			ParseStruct_PrizeData(dictionary, "prize", ref target.prize, ref stringBuilder);
		}
		public static void ParseStruct_CastRankingFixData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CastRankingFixData target, ref StringBuilder stringBuilder )
		{ ParseStruct_CastRankingFixData(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Same keyed pattern as the single CastRankingInfo parser: on a hit the target is replaced
		/// with a new instance and filled, and on a miss it is kept and the key is logged.
		/// </summary>
		public static void ParseStruct_CastRankingFixData( Dictionary<string, object> dictionary, string stName, ref CastRankingFixData target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				target = new CastRankingFixData ();
				Dictionary<string, object> childDictionary = (Dictionary<string, object>)dictionary [stName];
				ParseStruct_CastRankingFixData_Core(childDictionary, ref target, ref stringBuilder);
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArray_CastRankingFixData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CastRankingFixData[] target, ref StringBuilder stringBuilder )
		{ ParseStructArray_CastRankingFixData(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// The CastRankingInfo core uses this for "fix_ranking_list". Each call that finds the key
		/// drops the previous array reference and allocates a new one of exactly the list's length.
		/// </summary>
		public static void ParseStructArray_CastRankingFixData( Dictionary<string, object> dictionary, string stName, ref CastRankingFixData[] target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				List<object> value = (List<object>)dictionary [stName];
				target = new CastRankingFixData[value.Count];
				int i = 0;
				foreach( object componentObject in value )
				{
					// A fresh instance per slot keeps entries independent, so one record's fields
					// cannot leak into the next.
					target[i] = new CastRankingFixData ();
					Dictionary<string, object> childDictionary = (Dictionary<string, object>)componentObject;
					ParseStruct_CastRankingFixData_Core(childDictionary, ref target[i], ref stringBuilder);
					i++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_CastRankingFixData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CastRankingFixData[][] target, ref StringBuilder stringBuilder )
		{ ParseStructArrayArray_CastRankingFixData(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Jagged form for CastRankingFixData. Each inner list becomes its own row array, and each
		/// element dictionary becomes one record.
		/// </summary>
		public static void ParseStructArrayArray_CastRankingFixData( Dictionary<string, object> dictionary, string stName, ref CastRankingFixData[][] target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				List<object> value = (List<object>)dictionary [stName];
				target = new CastRankingFixData[value.Count][];
				int i = 0;
				foreach( object componentObject in value )
				{
					// The row size is taken from the inner list before its elements are read, so
					// the j loop below never runs past the row.
					target[i] = new CastRankingFixData[(componentObject as List<object>).Count];
					int j = 0;
					foreach( object childObject in (componentObject as List<object>) )
					{
						target[i][j] = new CastRankingFixData ();
						Dictionary<string, object> childDictionary = (Dictionary<string, object>)childObject;
						ParseStruct_CastRankingFixData_Core(childDictionary, ref target[i][j], ref stringBuilder);
						j++;
					}
					i++;
				}
			}
			else
			{
				// Only the outer key is checked. Inner elements of the wrong shape throw rather
				// than adding a log line.
				stringBuilder.AppendLine("convert error " + stName);
			}
		}

		private static void ParseStruct_NowCastRankingData_Core( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref NowCastRankingData target, ref StringBuilder stringBuilder )
		{ ParseStruct_NowCastRankingData_Core(dictionary, ref target, ref stringBuilder); }
		/// <summary>
		/// Reads only character_id and rank. Other keys in the entry are ignored, because the core
		/// looks up fixed keys rather than walking the dictionary.
		/// </summary>
		private static void ParseStruct_NowCastRankingData_Core( Dictionary<string, object> dictionary, ref NowCastRankingData target, ref StringBuilder stringBuilder )
		{
			ServerResponseParseHelper.ParseInt(dictionary, "character_id", ref target.character_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
		}
		public static void ParseStruct_NowCastRankingData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref NowCastRankingData target, ref StringBuilder stringBuilder )
		{ ParseStruct_NowCastRankingData(dictionary, stName, ref target, ref stringBuilder); }
		public static void ParseStruct_NowCastRankingData( Dictionary<string, object> dictionary, string stName, ref NowCastRankingData target, ref StringBuilder stringBuilder )
		{
			// Replaces the target only when stName exists. Otherwise one error line is appended
			// and the old value remains.
			if( dictionary.ContainsKey(stName) )
			{
				target = new NowCastRankingData ();
				Dictionary<string, object> childDictionary = (Dictionary<string, object>)dictionary [stName];
				ParseStruct_NowCastRankingData_Core(childDictionary, ref target, ref stringBuilder);
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArray_NowCastRankingData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref NowCastRankingData[] target, ref StringBuilder stringBuilder )
		{ ParseStructArray_NowCastRankingData(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// The CastRankingInfo core uses this for "now_ranking_list". An empty server list yields
		/// an empty array, which callers can iterate without a null check.
		/// </summary>
		public static void ParseStructArray_NowCastRankingData( Dictionary<string, object> dictionary, string stName, ref NowCastRankingData[] target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				List<object> value = (List<object>)dictionary [stName];
				target = new NowCastRankingData[value.Count];
				int i = 0;
				foreach( object componentObject in value )
				{
					// The slot is initialised before the core fills it, matching the other array
					// readers.
					target[i] = new NowCastRankingData ();
					Dictionary<string, object> childDictionary = (Dictionary<string, object>)componentObject;
					ParseStruct_NowCastRankingData_Core(childDictionary, ref target[i], ref stringBuilder);
					i++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_NowCastRankingData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref NowCastRankingData[][] target, ref StringBuilder stringBuilder )
		{ ParseStructArrayArray_NowCastRankingData(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Jagged form for NowCastRankingData. Each row length mirrors its inner list, so rows need
		/// not be the same length.
		/// </summary>
		public static void ParseStructArrayArray_NowCastRankingData( Dictionary<string, object> dictionary, string stName, ref NowCastRankingData[][] target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				List<object> value = (List<object>)dictionary [stName];
				target = new NowCastRankingData[value.Count][];
				int i = 0;
				foreach( object componentObject in value )
				{
					target[i] = new NowCastRankingData[(componentObject as List<object>).Count];
					int j = 0;
					foreach( object childObject in (componentObject as List<object>) )
					{
						target[i][j] = new NowCastRankingData ();
						Dictionary<string, object> childDictionary = (Dictionary<string, object>)childObject;
						// Element [i][j] is passed by ref, so the core writes into the jagged
						// array itself.
						ParseStruct_NowCastRankingData_Core(childDictionary, ref target[i][j], ref stringBuilder);
						j++;
					}
					i++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}

		private static void ParseStruct_CastRankingData_Core( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CastRankingData target, ref StringBuilder stringBuilder )
		{ ParseStruct_CastRankingData_Core(dictionary, ref target, ref stringBuilder); }
		/// <summary>
		/// Reads five fields: point as a long, name as a string, and the rest as ints. No method in
		/// this file nests this type inside another, so it is read only when a caller names its key
		/// directly.
		/// </summary>
		private static void ParseStruct_CastRankingData_Core( Dictionary<string, object> dictionary, ref CastRankingData target, ref StringBuilder stringBuilder )
		{
			ServerResponseParseHelper.ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "chara", ref target.chara, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
			ServerResponseParseHelper.ParseLong(dictionary, "point", ref target.point, ref stringBuilder);
		}
		public static void ParseStruct_CastRankingData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CastRankingData target, ref StringBuilder stringBuilder )
		{ ParseStruct_CastRankingData(dictionary, stName, ref target, ref stringBuilder); }
		public static void ParseStruct_CastRankingData( Dictionary<string, object> dictionary, string stName, ref CastRankingData target, ref StringBuilder stringBuilder )
		{
			// On a miss, the existing target, which may still be null, is returned unchanged.
			// Callers reading its fields must allow for that.
			if( dictionary.ContainsKey(stName) )
			{
				target = new CastRankingData ();
				Dictionary<string, object> childDictionary = (Dictionary<string, object>)dictionary [stName];
				ParseStruct_CastRankingData_Core(childDictionary, ref target, ref stringBuilder);
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArray_CastRankingData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CastRankingData[] target, ref StringBuilder stringBuilder )
		{ ParseStructArray_CastRankingData(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Builds one CastRankingData per list element in server order. Two dictionaries give a
		/// length-2 array with slot 0 from the first.
		/// </summary>
		public static void ParseStructArray_CastRankingData( Dictionary<string, object> dictionary, string stName, ref CastRankingData[] target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				List<object> value = (List<object>)dictionary [stName];
				target = new CastRankingData[value.Count];
				int i = 0;
				foreach( object componentObject in value )
				{
					target[i] = new CastRankingData ();
					Dictionary<string, object> childDictionary = (Dictionary<string, object>)componentObject;
					ParseStruct_CastRankingData_Core(childDictionary, ref target[i], ref stringBuilder);
					i++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_CastRankingData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CastRankingData[][] target, ref StringBuilder stringBuilder )
		{ ParseStructArrayArray_CastRankingData(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Jagged form for CastRankingData. For [[x], [y, z]], target[0] holds x and target[1]
		/// holds y then z.
		/// </summary>
		public static void ParseStructArrayArray_CastRankingData( Dictionary<string, object> dictionary, string stName, ref CastRankingData[][] target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				List<object> value = (List<object>)dictionary [stName];
				target = new CastRankingData[value.Count][];
				int i = 0;
				foreach( object componentObject in value )
				{
					target[i] = new CastRankingData[(componentObject as List<object>).Count];
					int j = 0;
					foreach( object childObject in (componentObject as List<object>) )
					{
						target[i][j] = new CastRankingData ();
						Dictionary<string, object> childDictionary = (Dictionary<string, object>)childObject;
						ParseStruct_CastRankingData_Core(childDictionary, ref target[i][j], ref stringBuilder);
						j++;
					}
					i++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}

		private static void ParseStruct_CharaLevelCap_Core( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CharaLevelCap target, ref StringBuilder stringBuilder )
		{ ParseStruct_CharaLevelCap_Core(dictionary, ref target, ref stringBuilder); }
		/// <summary>
		/// Copies the four int fields of a level cap entry in order. Nothing here checks that the
		/// now_max and next_max values relate to each other.
		/// </summary>
		private static void ParseStruct_CharaLevelCap_Core( Dictionary<string, object> dictionary, ref CharaLevelCap target, ref StringBuilder stringBuilder )
		{
			ServerResponseParseHelper.ParseInt(dictionary, "put_on", ref target.put_on, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "need_coin", ref target.need_coin, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "now_max", ref target.now_max, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "next_max", ref target.next_max, ref stringBuilder);
		}
		public static void ParseStruct_CharaLevelCap( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharaLevelCap target, ref StringBuilder stringBuilder )
		{ ParseStruct_CharaLevelCap(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// The CharacterData core calls this for "level_cap". If that key is missing, "convert
		/// error level_cap" is logged and the field keeps the value a fresh CharacterData has.
		/// </summary>
		public static void ParseStruct_CharaLevelCap( Dictionary<string, object> dictionary, string stName, ref CharaLevelCap target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				target = new CharaLevelCap ();
				Dictionary<string, object> childDictionary = (Dictionary<string, object>)dictionary [stName];
				ParseStruct_CharaLevelCap_Core(childDictionary, ref target, ref stringBuilder);
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArray_CharaLevelCap( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharaLevelCap[] target, ref StringBuilder stringBuilder )
		{ ParseStructArray_CharaLevelCap(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Array form for CharaLevelCap, sized to the list and filled in order.
		/// </summary>
		public static void ParseStructArray_CharaLevelCap( Dictionary<string, object> dictionary, string stName, ref CharaLevelCap[] target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				List<object> value = (List<object>)dictionary [stName];
				target = new CharaLevelCap[value.Count];
				int i = 0;
				foreach( object componentObject in value )
				{
					target[i] = new CharaLevelCap ();
					Dictionary<string, object> childDictionary = (Dictionary<string, object>)componentObject;
					ParseStruct_CharaLevelCap_Core(childDictionary, ref target[i], ref stringBuilder);
					i++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_CharaLevelCap( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharaLevelCap[][] target, ref StringBuilder stringBuilder )
		{ ParseStructArrayArray_CharaLevelCap(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Jagged form for CharaLevelCap. It follows the same row-by-row allocation as the other
		/// jagged readers.
		/// </summary>
		public static void ParseStructArrayArray_CharaLevelCap( Dictionary<string, object> dictionary, string stName, ref CharaLevelCap[][] target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				List<object> value = (List<object>)dictionary [stName];
				target = new CharaLevelCap[value.Count][];
				int i = 0;
				foreach( object componentObject in value )
				{
					target[i] = new CharaLevelCap[(componentObject as List<object>).Count];
					int j = 0;
					foreach( object childObject in (componentObject as List<object>) )
					{
						target[i][j] = new CharaLevelCap ();
						Dictionary<string, object> childDictionary = (Dictionary<string, object>)childObject;
						ParseStruct_CharaLevelCap_Core(childDictionary, ref target[i][j], ref stringBuilder);
						j++;
					}
					i++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}

		private static void ParseStruct_CharacterData_Core( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CharacterData target, ref StringBuilder stringBuilder )
		{ ParseStruct_CharacterData_Core(dictionary, ref target, ref stringBuilder); }
		/// <summary>
		/// Mixes scalar int reads with two nested objects. The nested "skill" and "level_cap"
		/// parses sit between scalar reads, so any lines in the builder appear in this exact field
		/// order.
		/// </summary>
		private static void ParseStruct_CharacterData_Core( Dictionary<string, object> dictionary, ref CharacterData target, ref StringBuilder stringBuilder )
		{
			ServerResponseParseHelper.ParseInt(dictionary, "character_id", ref target.character_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "lv", ref target.lv, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "max_level", ref target.max_level, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "exp", ref target.exp, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "need_exp", ref target.need_exp, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "skill_lv", ref target.skill_lv, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "skill_exp", ref target.skill_exp, ref stringBuilder);
			// ref on a field of the ref target means the nested SkillStatus is stored straight
			// into the caller's CharacterData, with no copy-back step needed.
			ParseStruct_SkillStatus(dictionary, "skill", ref target.skill, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "score", ref target.score, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "review_stage", ref target.review_stage, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "new_flg", ref target.new_flg, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "new_story_flg", ref target.new_story_flg, ref stringBuilder);
			// Level cap is read last. A failure there does not undo the fields already set above,
			// so a partly filled CharacterData is possible.
			ParseStruct_CharaLevelCap(dictionary, "level_cap", ref target.level_cap, ref stringBuilder);
		}
		public static void ParseStruct_CharacterData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterData target, ref StringBuilder stringBuilder )
		{ ParseStruct_CharacterData(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Single keyed read of CharacterData. It is a fresh instance on a hit and unchanged on a
		/// miss.
		/// </summary>
		public static void ParseStruct_CharacterData( Dictionary<string, object> dictionary, string stName, ref CharacterData target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				target = new CharacterData ();
				Dictionary<string, object> childDictionary = (Dictionary<string, object>)dictionary [stName];
				ParseStruct_CharacterData_Core(childDictionary, ref target, ref stringBuilder);
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArray_CharacterData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterData[] target, ref StringBuilder stringBuilder )
		{ ParseStructArray_CharacterData(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Array form for CharacterData. Each element runs the full core, including the nested
		/// skill and level cap reads, so errors from every element share one builder.
		/// </summary>
		public static void ParseStructArray_CharacterData( Dictionary<string, object> dictionary, string stName, ref CharacterData[] target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				List<object> value = (List<object>)dictionary [stName];
				target = new CharacterData[value.Count];
				int i = 0;
				foreach( object componentObject in value )
				{
					target[i] = new CharacterData ();
					Dictionary<string, object> childDictionary = (Dictionary<string, object>)componentObject;
					ParseStruct_CharacterData_Core(childDictionary, ref target[i], ref stringBuilder);
					i++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_CharacterData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterData[][] target, ref StringBuilder stringBuilder )
		{ ParseStructArrayArray_CharacterData(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Jagged form for CharacterData. Rows are sized from their inner lists, and each cell runs
		/// the full CharacterData core.
		/// </summary>
		public static void ParseStructArrayArray_CharacterData( Dictionary<string, object> dictionary, string stName, ref CharacterData[][] target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				List<object> value = (List<object>)dictionary [stName];
				target = new CharacterData[value.Count][];
				int i = 0;
				foreach( object componentObject in value )
				{
					target[i] = new CharacterData[(componentObject as List<object>).Count];
					int j = 0;
					foreach( object childObject in (componentObject as List<object>) )
					{
						target[i][j] = new CharacterData ();
						Dictionary<string, object> childDictionary = (Dictionary<string, object>)childObject;
						ParseStruct_CharacterData_Core(childDictionary, ref target[i][j], ref stringBuilder);
						j++;
					}
					i++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}

		private static void ParseStruct_SkillStatus_Core( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref SkillStatus target, ref StringBuilder stringBuilder )
		{ ParseStruct_SkillStatus_Core(dictionary, ref target, ref stringBuilder); }
		/// <summary>
		/// Copies the four int fields of a skill entry. It is reached through the CharacterData
		/// core via the keyed single parser below.
		/// </summary>
		private static void ParseStruct_SkillStatus_Core( Dictionary<string, object> dictionary, ref SkillStatus target, ref StringBuilder stringBuilder )
		{
			ServerResponseParseHelper.ParseInt(dictionary, "lv", ref target.lv, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "max_lv", ref target.max_lv, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "exp", ref target.exp, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "need_exp", ref target.need_exp, ref stringBuilder);
		}
		public static void ParseStruct_SkillStatus( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref SkillStatus target, ref StringBuilder stringBuilder )
		{ ParseStruct_SkillStatus(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// The CharacterData core calls this for "skill". A missing key logs "convert error skill"
		/// and leaves the field as the fresh CharacterData had it.
		/// </summary>
		public static void ParseStruct_SkillStatus( Dictionary<string, object> dictionary, string stName, ref SkillStatus target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				target = new SkillStatus ();
				Dictionary<string, object> childDictionary = (Dictionary<string, object>)dictionary [stName];
				ParseStruct_SkillStatus_Core(childDictionary, ref target, ref stringBuilder);
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		public static void ParseStructArray_SkillStatus( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref SkillStatus[] target, ref StringBuilder stringBuilder )
		{ ParseStructArray_SkillStatus(dictionary, stName, ref target, ref stringBuilder); }
		/// <summary>
		/// Array form for SkillStatus, sized to the list and filled in order, with a fresh instance
		/// per slot.
		/// </summary>
		public static void ParseStructArray_SkillStatus( Dictionary<string, object> dictionary, string stName, ref SkillStatus[] target, ref StringBuilder stringBuilder )
		{
			if( dictionary.ContainsKey(stName) )
			{
				List<object> value = (List<object>)dictionary [stName];
				target = new SkillStatus[value.Count];
				int i = 0;
				foreach( object componentObject in value )
				{
					target[i] = new SkillStatus ();
					Dictionary<string, object> childDictionary = (Dictionary<string, object>)componentObject;
					ParseStruct_SkillStatus_Core(childDictionary, ref target[i], ref stringBuilder);
					i++;
				}
			}
			else
			{
				stringBuilder.AppendLine("convert error " + stName);
			}
		}
		/// <summary>
		/// Extension overload that ignores the helper and forwards to the static
		/// ParseStructArrayArray_SkillStatus with the same remaining arguments, following the same
		/// wrapper pattern as every other type here.
		/// </summary>
		public static void ParseStructArrayArray_SkillStatus( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref SkillStatus[][] target, ref StringBuilder stringBuilder )
		{ ParseStructArrayArray_SkillStatus(dictionary, stName, ref target, ref stringBuilder); }
	}
}
