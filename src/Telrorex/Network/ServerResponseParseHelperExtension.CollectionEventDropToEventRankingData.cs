/*
 * Converts an already-deserialized server response, held as nested Dictionary<string, object> and
 * List<object> values, into typed event records. Each record type gets the same set of entry
 * points: a single-object parser, a one-level array parser and a jagged-array parser, each with an
 * extension overload on ServerResponseParseHelper that ignores the helper and forwards to a static
 * overload. Every entry point looks up its key, writes a fresh value into the ref target, and
 * hands each inner dictionary to a private _Core method that fills the fields one key at a time. A
 * missing key never throws; it appends a "convert error <key>" line to the shared StringBuilder
 * and leaves that target as it was. Nested records call back into these same entry points, so one
 * parse can append several error lines.
 */
namespace Telrorex.Network
{
	using System.Collections.Generic;
	using Framework;
	using System.Text;

	public static partial class ServerResponseParseHelperExtension
	{
		//CollectionEventDropRate
		public static void ParseStructArray_CollectionEventDropRate(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventDropRate[] target, ref StringBuilder stringBuilder)
		{
			// The helper argument is never read; the call only forwards, so both overloads behave
			// the same.
			ParseStructArray_CollectionEventDropRate(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Fills target with one entry per element of the list stored under stName; each element
		/// must itself be a dictionary of fields.
		/// </summary>
		public static void ParseStructArray_CollectionEventDropRate(Dictionary<string, object> dictionary, string stName, ref CollectionEventDropRate[] target, ref StringBuilder stringBuilder)
		{
			// When the key is absent the else branch logs the key and target keeps whatever it
			// held before the call, including null.
			if (dictionary.ContainsKey(stName)) {
				// A value that is not a List<object> throws InvalidCastException here; a null
				// value passes the cast and then throws NullReferenceException on Count.
				List<object> arr = (List<object>)dictionary [stName];
				// The array is replaced, not merged: an empty list yields a zero-length array, so
				// earlier contents of target are dropped.
				target = new CollectionEventDropRate[arr.Count];
				int i = 0;
				// Elements are stored in list order, so a list of three dictionaries fills
				// target[0], target[1] and target[2] as i runs 0 to 2.
				foreach (object val in arr) {
					// A fresh value goes into the slot before parsing, so fields whose keys the
					// dictionary lacks keep the default from this constructor.
					target [i] = new CollectionEventDropRate ();
					Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
					// Passing the array slot by ref lets the core parser write its fields straight
					// into target[i].
					ParseStruct_CollectionEventDropRate_Core (stNameDictionary, ref target [i], ref stringBuilder);
					i++;
				}
			} else {
				// The message names only the key, not the parent, so identical keys in different
				// records give identical lines.
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_CollectionEventDropRate(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventDropRate[][] target, ref StringBuilder stringBuilder)
		{
			// Forwards to the static overload below; helper is not used.
			ParseStructArrayArray_CollectionEventDropRate(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Builds a jagged array: the outer list becomes rows and each inner list becomes one row
		/// of parsed records.
		/// </summary>
		public static void ParseStructArrayArray_CollectionEventDropRate(Dictionary<string, object> dictionary, string stName, ref CollectionEventDropRate[][] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				List<object> arr = (List<object>)dictionary [stName];
				// Only the outer dimension is sized here; each row is allocated later from its own
				// inner count.
				target = new CollectionEventDropRate[arr.Count][];
				int i = 0;
				// The typed foreach casts every outer element to List<object>, so a row that is
				// not a list throws InvalidCastException when it is reached.
				foreach (List<object> arrVal in arr) {
					// Rows may differ in length: [[a, b], [c]] gives target[0] of length 2 and
					// target[1] of length 1, and an empty inner list gives a zero-length row.
					target [i] = new CollectionEventDropRate[arrVal.Count];
					int j = 0;
					foreach (object val in arrVal) {
						target [i] [j] = new CollectionEventDropRate ();
						Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
						// Each cell is filled in place through ref target[i][j], after being set
						// to a fresh value in the step above.
						ParseStruct_CollectionEventDropRate_Core (stNameDictionary, ref target [i] [j], ref stringBuilder);
						j++;
					}
					i++;
				}
			} else {
				// Same missing-key handling as the flat array form: log the key and leave the
				// existing jagged array untouched.
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		//CollectionEventDropData
		private static void ParseStruct_CollectionEventDropData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CollectionEventDropData target, ref StringBuilder stringBuilder)
		{
			// Extension form that only forwards to the static core parser below; the helper is not
			// read.
			ParseStruct_CollectionEventDropData_Core(dictionary, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Reads the three fields of one drop-data record from a dictionary the caller has already
		/// selected, so no stName lookup happens here.
		/// </summary>
		private static void ParseStruct_CollectionEventDropData_Core(Dictionary<string, object> dictionary, ref CollectionEventDropData target, ref StringBuilder stringBuilder)
		{
			// The key strings must match the server's field names exactly; each one is looked up
			// independently, so one missing field does not stop the others.
			ServerResponseParseHelper.ParseString (dictionary, "text_drop", ref target.text_drop, ref stringBuilder);
			ServerResponseParseHelper.ParseIntArray (dictionary, "drop_list", ref target.drop_list, ref stringBuilder);
			ServerResponseParseHelper.ParseIntArray (dictionary, "bonus_list", ref target.bonus_list, ref stringBuilder);
		}
		public static void ParseStruct_CollectionEventDropData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventDropData target, ref StringBuilder stringBuilder)
		{
			ParseStruct_CollectionEventDropData(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Parses the single record stored under stName; used directly by the CollectionEventDrop
		/// core for its drop_data field.
		/// </summary>
		public static void ParseStruct_CollectionEventDropData(Dictionary<string, object> dictionary, string stName, ref CollectionEventDropData target, ref StringBuilder stringBuilder)
		{
			// Only the presence of the key is checked; its value must still be a dictionary or the
			// cast below throws InvalidCastException.
			if (dictionary.ContainsKey(stName)) {
				// The target is reset before the fields are read, so no field from a previous
				// value survives a successful lookup.
				target = new CollectionEventDropData ();
				// The inner dictionary, not the outer one, is passed on, so the core parser sees
				// field names relative to this record.
				Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)dictionary [stName];
				ParseStruct_CollectionEventDropData_Core (stNameDictionary, ref target, ref stringBuilder);
			} else {
				// On a missing key the target is not reset, unlike the found path above.
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		public static void ParseStructArray_CollectionEventDropData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventDropData[] target, ref StringBuilder stringBuilder)
		{
			ParseStructArray_CollectionEventDropData(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Same flat-array pattern as the drop-rate parser; called by the CollectionEventDrop core
		/// for drop_data_list.
		/// </summary>
		public static void ParseStructArray_CollectionEventDropData(Dictionary<string, object> dictionary, string stName, ref CollectionEventDropData[] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				List<object> arr = (List<object>)dictionary [stName];
				// A list of n dictionaries always produces an array of exactly n records, one per
				// element, with no skipping.
				target = new CollectionEventDropData[arr.Count];
				int i = 0;
				foreach (object val in arr) {
					target [i] = new CollectionEventDropData ();
					Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
					ParseStruct_CollectionEventDropData_Core (stNameDictionary, ref target [i], ref stringBuilder);
					i++;
				}
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_CollectionEventDropData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventDropData[][] target, ref StringBuilder stringBuilder)
		{
			ParseStructArrayArray_CollectionEventDropData(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Jagged form for drop-data records, following the same row-by-row allocation as the other
		/// jagged parsers.
		/// </summary>
		public static void ParseStructArrayArray_CollectionEventDropData(Dictionary<string, object> dictionary, string stName, ref CollectionEventDropData[][] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				List<object> arr = (List<object>)dictionary [stName];
				target = new CollectionEventDropData[arr.Count][];
				int i = 0;
				// Each outer element must be a List<object>; the foreach cast enforces this per
				// row.
				foreach (List<object> arrVal in arr) {
					target [i] = new CollectionEventDropData[arrVal.Count];
					int j = 0;
					foreach (object val in arrVal) {
						target [i] [j] = new CollectionEventDropData ();
						Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
						ParseStruct_CollectionEventDropData_Core (stNameDictionary, ref target [i] [j], ref stringBuilder);
						j++;
					}
					i++;
				}
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		//CollectionEventDrop
		private static void ParseStruct_CollectionEventDrop_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CollectionEventDrop target, ref StringBuilder stringBuilder)
		{
			// Forwards to the static overload; the helper parameter is unused.
			ParseStruct_CollectionEventDrop_Core(dictionary, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Fills one CollectionEventDrop from its dictionary, mixing plain values with nested
		/// records parsed through this class's own entry points.
		/// </summary>
		private static void ParseStruct_CollectionEventDrop_Core(Dictionary<string, object> dictionary, ref CollectionEventDrop target, ref StringBuilder stringBuilder)
		{
			// Each nested call below does its own key check, so a response missing drop_data still
			// gets status, event_base and the lists parsed, with one logged line per missing key.
			ServerResponseParseHelper.ParseInt (dictionary, "is_enable", ref target.is_enable, ref stringBuilder);
			// The nested record is looked up by key inside this record's dictionary and replaced
			// by a new instance when found.
			ParseStruct_CollectionEventDropData (dictionary, "drop_data", ref target.drop_data, ref stringBuilder);
			ParseStruct_CollectionEventStatus (dictionary, "status", ref target.status, ref stringBuilder);
			// Delegates to the EventBase parser defined further down, which brings its own banner
			// nesting with it.
			ParseStruct_EventBase (dictionary, "event_base", ref target.event_base, ref stringBuilder);
			// The list fields are independent of the single drop_data and status fields; both
			// forms are read from the same dictionary.
			ParseStructArray_CollectionEventDropData (dictionary, "drop_data_list", ref target.drop_data_list, ref stringBuilder);
			ParseStructArray_CollectionEventStatus (dictionary, "status_list", ref target.status_list, ref stringBuilder);
		}
		public static void ParseStruct_CollectionEventDrop(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventDrop target, ref StringBuilder stringBuilder)
		{
			ParseStruct_CollectionEventDrop(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Top-level entry for a CollectionEventDrop stored under stName in the response
		/// dictionary.
		/// </summary>
		public static void ParseStruct_CollectionEventDrop(Dictionary<string, object> dictionary, string stName, ref CollectionEventDrop target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				// Resetting target first means a nested field that is absent from the response
				// ends up at its constructor default rather than a stale value.
				target = new CollectionEventDrop ();
				Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)dictionary [stName];
				ParseStruct_CollectionEventDrop_Core (stNameDictionary, ref target, ref stringBuilder);
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		public static void ParseStructArray_CollectionEventDrop(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventDrop[] target, ref StringBuilder stringBuilder)
		{
			ParseStructArray_CollectionEventDrop(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Flat array of CollectionEventDrop records; each element runs the full nested parse, so
		/// errors from all elements accumulate in one builder.
		/// </summary>
		public static void ParseStructArray_CollectionEventDrop(Dictionary<string, object> dictionary, string stName, ref CollectionEventDrop[] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				List<object> arr = (List<object>)dictionary [stName];
				target = new CollectionEventDrop[arr.Count];
				int i = 0;
				foreach (object val in arr) {
					target [i] = new CollectionEventDrop ();
					Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
					ParseStruct_CollectionEventDrop_Core (stNameDictionary, ref target [i], ref stringBuilder);
					i++;
				}
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_CollectionEventDrop(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventDrop[][] target, ref StringBuilder stringBuilder)
		{
			ParseStructArrayArray_CollectionEventDrop(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Jagged array of CollectionEventDrop records; cells are parsed in row order, then column
		/// order.
		/// </summary>
		public static void ParseStructArrayArray_CollectionEventDrop(Dictionary<string, object> dictionary, string stName, ref CollectionEventDrop[][] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				List<object> arr = (List<object>)dictionary [stName];
				target = new CollectionEventDrop[arr.Count][];
				int i = 0;
				foreach (List<object> arrVal in arr) {
					target [i] = new CollectionEventDrop[arrVal.Count];
					int j = 0;
					foreach (object val in arrVal) {
						target [i] [j] = new CollectionEventDrop ();
						Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
						ParseStruct_CollectionEventDrop_Core (stNameDictionary, ref target [i] [j], ref stringBuilder);
						j++;
					}
					i++;
				}
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		//CriticEventComplete
		private static void ParseStruct_CriticEventComplete_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CriticEventComplete target, ref StringBuilder stringBuilder)
		{
			// Forwards to the static core parser; helper is ignored.
			ParseStruct_CriticEventComplete_Core(dictionary, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Reads one completion record: two int fields, two string fields and a nested prize list.
		/// </summary>
		private static void ParseStruct_CriticEventComplete_Core(Dictionary<string, object> dictionary, ref CriticEventComplete target, ref StringBuilder stringBuilder)
		{
			// Each field is read by its own call, so the order here only affects the order of any
			// logged errors.
			ServerResponseParseHelper.ParseInt (dictionary, "is_complete", ref target.is_complete, ref stringBuilder);
			ServerResponseParseHelper.ParseInt (dictionary, "award_id", ref target.award_id, ref stringBuilder);
			ServerResponseParseHelper.ParseString (dictionary, "text_award", ref target.text_award, ref stringBuilder);
			ServerResponseParseHelper.ParseString (dictionary, "text_mission", ref target.text_mission, ref stringBuilder);
			// The prize list goes through the array parser, so a missing prize_list key logs a
			// line and leaves the field as set by the constructor.
			ParseStructArray_PrizeData (dictionary, "prize_list", ref target.prize_list, ref stringBuilder);
		}
		public static void ParseStruct_CriticEventComplete(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CriticEventComplete target, ref StringBuilder stringBuilder)
		{
			ParseStruct_CriticEventComplete(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Single-record entry under stName; the value must be a dictionary once the key is found.
		/// </summary>
		public static void ParseStruct_CriticEventComplete(Dictionary<string, object> dictionary, string stName, ref CriticEventComplete target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				target = new CriticEventComplete ();
				Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)dictionary [stName];
				ParseStruct_CriticEventComplete_Core (stNameDictionary, ref target, ref stringBuilder);
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		public static void ParseStructArray_CriticEventComplete(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CriticEventComplete[] target, ref StringBuilder stringBuilder)
		{
			ParseStructArray_CriticEventComplete(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Flat-array entry; an empty server list produces a zero-length array rather than null.
		/// </summary>
		public static void ParseStructArray_CriticEventComplete(Dictionary<string, object> dictionary, string stName, ref CriticEventComplete[] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				List<object> arr = (List<object>)dictionary [stName];
				target = new CriticEventComplete[arr.Count];
				int i = 0;
				foreach (object val in arr) {
					target [i] = new CriticEventComplete ();
					Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
					ParseStruct_CriticEventComplete_Core (stNameDictionary, ref target [i], ref stringBuilder);
					i++;
				}
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_CriticEventComplete(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CriticEventComplete[][] target, ref StringBuilder stringBuilder)
		{
			ParseStructArrayArray_CriticEventComplete(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Jagged entry; outer and inner lists map to the two array dimensions in order.
		/// </summary>
		public static void ParseStructArrayArray_CriticEventComplete(Dictionary<string, object> dictionary, string stName, ref CriticEventComplete[][] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				List<object> arr = (List<object>)dictionary [stName];
				target = new CriticEventComplete[arr.Count][];
				int i = 0;
				foreach (List<object> arrVal in arr) {
					target [i] = new CriticEventComplete[arrVal.Count];
					int j = 0;
					foreach (object val in arrVal) {
						target [i] [j] = new CriticEventComplete ();
						Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
						ParseStruct_CriticEventComplete_Core (stNameDictionary, ref target [i] [j], ref stringBuilder);
						j++;
					}
					i++;
				}
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		//PreReleaseEventStatus
		private static void ParseStruct_PreReleaseEventStatus_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref PreReleaseEventStatus target, ref StringBuilder stringBuilder)
		{
			// Extension form that forwards without using helper.
			ParseStruct_PreReleaseEventStatus_Core(dictionary, ref target, ref stringBuilder);
		}
		/// <summary>
		/// A short record: the nested event_base plus one int field read from the same dictionary.
		/// </summary>
		private static void ParseStruct_PreReleaseEventStatus_Core(Dictionary<string, object> dictionary, ref PreReleaseEventStatus target, ref StringBuilder stringBuilder)
		{
			// event_base is parsed as its own nested record, so a missing key logs "convert error
			// event_base" while round is still read.
			ParseStruct_EventBase (dictionary, "event_base", ref target.event_base, ref stringBuilder);
			ServerResponseParseHelper.ParseInt (dictionary, "round", ref target.round, ref stringBuilder);
		}
		public static void ParseStruct_PreReleaseEventStatus(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PreReleaseEventStatus target, ref StringBuilder stringBuilder)
		{
			ParseStruct_PreReleaseEventStatus(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Single-record entry; target is replaced only when stName is present.
		/// </summary>
		public static void ParseStruct_PreReleaseEventStatus(Dictionary<string, object> dictionary, string stName, ref PreReleaseEventStatus target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				target = new PreReleaseEventStatus ();
				Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)dictionary [stName];
				ParseStruct_PreReleaseEventStatus_Core (stNameDictionary, ref target, ref stringBuilder);
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		public static void ParseStructArray_PreReleaseEventStatus(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PreReleaseEventStatus[] target, ref StringBuilder stringBuilder)
		{
			ParseStructArray_PreReleaseEventStatus(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Flat-array entry with one record per list element, parsed in list order.
		/// </summary>
		public static void ParseStructArray_PreReleaseEventStatus(Dictionary<string, object> dictionary, string stName, ref PreReleaseEventStatus[] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				List<object> arr = (List<object>)dictionary [stName];
				target = new PreReleaseEventStatus[arr.Count];
				int i = 0;
				foreach (object val in arr) {
					target [i] = new PreReleaseEventStatus ();
					Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
					ParseStruct_PreReleaseEventStatus_Core (stNameDictionary, ref target [i], ref stringBuilder);
					i++;
				}
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_PreReleaseEventStatus(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PreReleaseEventStatus[][] target, ref StringBuilder stringBuilder)
		{
			ParseStructArrayArray_PreReleaseEventStatus(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Jagged entry; each row is sized from its own inner list.
		/// </summary>
		public static void ParseStructArrayArray_PreReleaseEventStatus(Dictionary<string, object> dictionary, string stName, ref PreReleaseEventStatus[][] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				List<object> arr = (List<object>)dictionary [stName];
				target = new PreReleaseEventStatus[arr.Count][];
				int i = 0;
				foreach (List<object> arrVal in arr) {
					target [i] = new PreReleaseEventStatus[arrVal.Count];
					int j = 0;
					foreach (object val in arrVal) {
						target [i] [j] = new PreReleaseEventStatus ();
						Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
						ParseStruct_PreReleaseEventStatus_Core (stNameDictionary, ref target [i] [j], ref stringBuilder);
						j++;
					}
					i++;
				}
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		//PreReleaseEventResult
		private static void ParseStruct_PreReleaseEventResult_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref PreReleaseEventResult target, ref StringBuilder stringBuilder)
		{
			// Forwards to the static core; helper is unused.
			ParseStruct_PreReleaseEventResult_Core(dictionary, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Same fields as the status record above plus is_clear, each read independently from the
		/// one dictionary.
		/// </summary>
		private static void ParseStruct_PreReleaseEventResult_Core(Dictionary<string, object> dictionary, ref PreReleaseEventResult target, ref StringBuilder stringBuilder)
		{
			ParseStruct_EventBase (dictionary, "event_base", ref target.event_base, ref stringBuilder);
			ServerResponseParseHelper.ParseInt (dictionary, "round", ref target.round, ref stringBuilder);
			// A missing is_clear does not undo the event_base and round values already written in
			// the steps before it.
			ServerResponseParseHelper.ParseInt (dictionary, "is_clear", ref target.is_clear, ref stringBuilder);
		}
		public static void ParseStruct_PreReleaseEventResult(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PreReleaseEventResult target, ref StringBuilder stringBuilder)
		{
			ParseStruct_PreReleaseEventResult(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Single-record entry; on a missing key the previous target, possibly null, is kept.
		/// </summary>
		public static void ParseStruct_PreReleaseEventResult(Dictionary<string, object> dictionary, string stName, ref PreReleaseEventResult target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				target = new PreReleaseEventResult ();
				Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)dictionary [stName];
				ParseStruct_PreReleaseEventResult_Core (stNameDictionary, ref target, ref stringBuilder);
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		public static void ParseStructArray_PreReleaseEventResult(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PreReleaseEventResult[] target, ref StringBuilder stringBuilder)
		{
			ParseStructArray_PreReleaseEventResult(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Flat-array entry; the old array is discarded whenever the key is found.
		/// </summary>
		public static void ParseStructArray_PreReleaseEventResult(Dictionary<string, object> dictionary, string stName, ref PreReleaseEventResult[] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				List<object> arr = (List<object>)dictionary [stName];
				target = new PreReleaseEventResult[arr.Count];
				int i = 0;
				foreach (object val in arr) {
					target [i] = new PreReleaseEventResult ();
					Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
					ParseStruct_PreReleaseEventResult_Core (stNameDictionary, ref target [i], ref stringBuilder);
					i++;
				}
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_PreReleaseEventResult(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PreReleaseEventResult[][] target, ref StringBuilder stringBuilder)
		{
			ParseStructArrayArray_PreReleaseEventResult(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Jagged entry for result records; rows may have different lengths.
		/// </summary>
		public static void ParseStructArrayArray_PreReleaseEventResult(Dictionary<string, object> dictionary, string stName, ref PreReleaseEventResult[][] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				List<object> arr = (List<object>)dictionary [stName];
				target = new PreReleaseEventResult[arr.Count][];
				int i = 0;
				foreach (List<object> arrVal in arr) {
					target [i] = new PreReleaseEventResult[arrVal.Count];
					int j = 0;
					foreach (object val in arrVal) {
						target [i] [j] = new PreReleaseEventResult ();
						Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
						ParseStruct_PreReleaseEventResult_Core (stNameDictionary, ref target [i] [j], ref stringBuilder);
						j++;
					}
					i++;
				}
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		//EventBase
		private static void ParseStruct_EventBase_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref EventBase target, ref StringBuilder stringBuilder)
		{
			// Forwards to the static core; helper is not read.
			ParseStruct_EventBase_Core(dictionary, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Shared base block parsed for every event type in this class, reached through each
		/// record's event_base field.
		/// </summary>
		private static void ParseStruct_EventBase_Core(Dictionary<string, object> dictionary, ref EventBase target, ref StringBuilder stringBuilder)
		{
			// Every field has its own lookup, so the response may omit any of them; the rest are
			// still read.
			ServerResponseParseHelper.ParseInt (dictionary, "is_complete", ref target.is_complete, ref stringBuilder);
			ServerResponseParseHelper.ParseInt (dictionary, "is_enable", ref target.is_enable, ref stringBuilder);
			ServerResponseParseHelper.ParseInt (dictionary, "view_flg", ref target.view_flg, ref stringBuilder);
			ServerResponseParseHelper.ParseInt (dictionary, "event_id", ref target.event_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt (dictionary, "new_character_id", ref target.new_character_id, ref stringBuilder);
			// Several fields here are kept as strings exactly as the server sends them; no
			// conversion is applied at this level.
			ServerResponseParseHelper.ParseString (dictionary, "end_tm", ref target.end_tm, ref stringBuilder);
			ServerResponseParseHelper.ParseString (dictionary, "root", ref target.root, ref stringBuilder);
			ServerResponseParseHelper.ParseInt (dictionary, "event_type", ref target.event_type, ref stringBuilder);
			ServerResponseParseHelper.ParseString (dictionary, "url_help", ref target.url_help, ref stringBuilder);
			ServerResponseParseHelper.ParseString (dictionary, "url_reward", ref target.url_reward, ref stringBuilder);
			ServerResponseParseHelper.ParseString (dictionary, "url_reward_ranking", ref target.url_reward_ranking, ref stringBuilder);
			ServerResponseParseHelper.ParseString (dictionary, "unit_str", ref target.unit_str, ref stringBuilder);
			ServerResponseParseHelper.ParseInt (dictionary, "need_heart_num", ref target.need_heart_num, ref stringBuilder);
			ServerResponseParseHelper.ParseInt (dictionary, "boost_character_id", ref target.boost_character_id, ref stringBuilder);
			// This int-array field sits alongside the single int field before it, and both are
			// read from the same dictionary.
			ServerResponseParseHelper.ParseIntArray (dictionary, "boost_character_id_list", ref target.boost_character_id_list, ref stringBuilder);
			// The banner is a nested record parsed through its own entry point, which performs its
			// own key check and logging.
			ParseStruct_BannerData (dictionary, "banner", ref target.banner, ref stringBuilder);
			ServerResponseParseHelper.ParseInt (dictionary, "dialog_flg", ref target.dialog_flg, ref stringBuilder);
			ServerResponseParseHelper.ParseInt (dictionary, "icon_flg", ref target.icon_flg, ref stringBuilder);
		}
		public static void ParseStruct_EventBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref EventBase target, ref StringBuilder stringBuilder)
		{
			ParseStruct_EventBase(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Single-record entry used by the core parsers of drop, pre-release status and pre-release
		/// result records.
		/// </summary>
		public static void ParseStruct_EventBase(Dictionary<string, object> dictionary, string stName, ref EventBase target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				// The reset happens only on the found path, so a missing event_base leaves the
				// outer record's field at its constructor value.
				target = new EventBase ();
				Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)dictionary [stName];
				ParseStruct_EventBase_Core (stNameDictionary, ref target, ref stringBuilder);
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		public static void ParseStructArray_EventBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref EventBase[] target, ref StringBuilder stringBuilder)
		{
			ParseStructArray_EventBase(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Flat-array entry for base blocks; the list length fixes the array length exactly.
		/// </summary>
		public static void ParseStructArray_EventBase(Dictionary<string, object> dictionary, string stName, ref EventBase[] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				List<object> arr = (List<object>)dictionary [stName];
				target = new EventBase[arr.Count];
				int i = 0;
				foreach (object val in arr) {
					target [i] = new EventBase ();
					Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
					ParseStruct_EventBase_Core (stNameDictionary, ref target [i], ref stringBuilder);
					i++;
				}
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		public static void ParseStructArrayArray_EventBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref EventBase[][] target, ref StringBuilder stringBuilder)
		{
			ParseStructArrayArray_EventBase(dictionary, stName, ref target, ref stringBuilder);
		}
		/// <summary>
		/// Jagged entry for base blocks, following the same two-level pattern as the others.
		/// </summary>
		public static void ParseStructArrayArray_EventBase(Dictionary<string, object> dictionary, string stName, ref EventBase[][] target, ref StringBuilder stringBuilder)
		{
			if (dictionary.ContainsKey(stName)) {
				List<object> arr = (List<object>)dictionary [stName];
				target = new EventBase[arr.Count][];
				int i = 0;
				// The cast in this foreach runs once per row, so a malformed row fails only when
				// reached, after earlier rows are already filled.
				foreach (List<object> arrVal in arr) {
					target [i] = new EventBase[arrVal.Count];
					int j = 0;
					foreach (object val in arrVal) {
						target [i] [j] = new EventBase ();
						Dictionary<string, object> stNameDictionary = (Dictionary<string, object>)val;
						ParseStruct_EventBase_Core (stNameDictionary, ref target [i] [j], ref stringBuilder);
						j++;
					}
					i++;
				}
			} else {
				stringBuilder.AppendLine ("convert error " + stName);
			}
		}
		//EventRankingData
		private static void ParseStruct_EventRankingData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref EventRankingData target, ref StringBuilder stringBuilder)
		{
			// Only the helper-taking overload of the ranking-data core parser is defined here; it
			// forwards the dictionary, target and builder unchanged.
			ParseStruct_EventRankingData_Core(dictionary, ref target, ref stringBuilder);
		}
	}
}
