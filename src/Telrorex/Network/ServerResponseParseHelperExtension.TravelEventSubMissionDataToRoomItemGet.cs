/*
 * Converts decoded server response data into typed records by copying each named key into the
 * matching field; objects arrive as Dictionary<string, object> and lists as List<object>. The same
 * shape repeats for every record type. A private Core routine fills one instance from its
 * dictionary. A single-value parser looks up a key and runs Core on the nested dictionary, while
 * the array and array-of-array parsers allocate to the list sizes and run Core on each element.
 * Each public parser also has an extension overload on ServerResponseParseHelper that ignores the
 * helper and forwards to the static version. A missing key appends a "convert error" line naming
 * that key to the caller's StringBuilder and leaves the target as it was, so one StringBuilder
 * collects problems across a whole nested parse, while wrongly shaped values fail at the casts.
 */
using System;
using System.Collections.Generic;

using Framework;

namespace Telrorex.Network
{
	public static partial class ServerResponseParseHelperExtension
    {
         /// <summary>
         /// Extension form for callers holding a ServerResponseParseHelper. The helper argument is
         /// never read, so this behaves exactly like the static overload below.
         /// </summary>
         public static void ParseStructArrayArray_TravelEventSubMissionData(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref TravelEventSubMissionData[][] target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStructArrayArray_TravelEventSubMissionData(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Fills a jagged array from a list of lists found under stName, handing each inner item,
         /// a dictionary, to the TravelEventSubMissionData Core routine of this class. For a value
         /// such as [[{..},{..}],[]] the result is an outer array of length 2: the first row holds
         /// two parsed entries and the second row is empty. Empty lists produce zero-length arrays
         /// and log nothing.
         /// </summary>
         public static void ParseStructArrayArray_TravelEventSubMissionData(Dictionary<string, Object> dictionary, string stName, ref TravelEventSubMissionData[][] target, ref System.Text.StringBuilder stringBuilder)
         {
		    // Presence is checked before indexing, so an absent key never throws
		    // KeyNotFoundException and takes the logging branch instead.
		    if (dictionary.ContainsKey(stName))
            {
                // The value must really be a List<Object>. Any other type, a single dictionary
                // included, throws InvalidCastException here before target is touched.
                List<Object> array = (List<Object>)dictionary[stName];
                // target is replaced as soon as the outer size is known. A throw partway through
                // therefore leaves the caller holding a partly filled array, with null rows after
                // the failing one.
                target = new TravelEventSubMissionData[array.Count][];
                // foreach gives no index, so i and n are kept by hand and advanced after every row
                // and element. They stay in step with the lists because nothing is ever skipped.
                int i = 0;
                // The explicitly typed foreach variable makes C# cast every outer element to
                // List<Object>. A row that is a dictionary or a number therefore throws
                // InvalidCastException instead of being skipped.
                foreach(List<Object>  list in array)
                {
                    target[i] = new TravelEventSubMissionData[list.Count];
                    int n = 0;
                    foreach(var x in list)
                    {
                        // The element is constructed before Core runs so Core has an instance to
                        // write into. If the type is a class, the freshly allocated row holds only
                        // nulls, and writing fields through them would throw.
                        target[i][n] = new TravelEventSubMissionData();
                        // Each inner item must be a dictionary of field names; a scalar or a
                        // nested list throws InvalidCastException here.
                        Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                        // Core receives the array slot by ref, so fields land directly in
                        // target[i][n] with nothing to copy back.
                        ParseStruct_TravelEventSubMissionData_Core(tmp, ref target[i][n], ref stringBuilder);
                        ++n;
                    }
                    ++i;
                }
            }
            else
            {
                // Logging is the only effect of a missing key. target keeps whatever the caller
                // passed in, which may be null or an earlier result, so a caller that needs to
                // notice must inspect the StringBuilder.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

		/// <summary>
		/// Private extension wrapper. The three-argument calls inside this class bind to the
		/// non-extension overload below; the helper parameter is ignored.
		/// </summary>
		private static void ParseStruct_FriendRankingData_Core(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, ref FriendRankingData target, ref System.Text.StringBuilder stringBuilder)
		{
		    ParseStruct_FriendRankingData_Core(dictionary, ref target, ref stringBuilder);
        }

		/// <summary>
		/// Copies the five ranking fields from one dictionary, each through the matching typed
		/// reader on ServerResponseParseHelper. All of them receive the same StringBuilder, so
		/// every reader reports into one log.
		/// </summary>
		private static void ParseStruct_FriendRankingData_Core(Dictionary<string, Object> dictionary, ref FriendRankingData target, ref System.Text.StringBuilder stringBuilder)
		{
			// Keys are the server's snake_case names and are passed as literal strings. A renamed
			// server field must be changed here, not only on the record type.
			ServerResponseParseHelper.ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "use_character_id", ref target.use_character_id, ref stringBuilder);
			// score is read with ParseLong because a ref argument must match the field's exact
			// type. Changing a field's type in any Core routine means switching the reader called
			// for it.
			ServerResponseParseHelper.ParseLong(dictionary, "score", ref target.score, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "time_till_present", ref target.time_till_present, ref stringBuilder);
        }

         /// <summary>
         /// Extension form; forwards unchanged to the static single-object parser.
         /// </summary>
         public static void ParseStruct_FriendRankingData(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref FriendRankingData target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStruct_FriendRankingData(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Reads one nested object under stName. For example, given {"ranking": {"user_id": 7,
         /// ...}} with stName "ranking", the inner dictionary goes to Core and target becomes a new
         /// record holding those values.
         /// </summary>
         public static void ParseStruct_FriendRankingData(Dictionary<string, Object> dictionary, string stName, ref FriendRankingData target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                // target is replaced with a fresh instance before any field is read. Fields the
                // Core pass does not assign therefore keep their constructor defaults rather than
                // values from the caller's previous object.
                target = new FriendRankingData();
                // The value must be a dictionary. A list or scalar throws InvalidCastException
                // after target has already been swapped for the fresh, unfilled instance.
                Dictionary<string, object> tmp = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_FriendRankingData_Core(tmp, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

         public static void ParseStructArray_FriendRankingData(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref FriendRankingData[] target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStructArray_FriendRankingData(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// One-dimensional version: the list under stName becomes an array of the same length in
         /// list order, so index k in the array matches position k in the response list.
         /// </summary>
         public static void ParseStructArray_FriendRankingData(Dictionary<string, Object> dictionary, string stName, ref FriendRankingData[] target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                // An empty list gives a zero-length array, not null, and logs nothing; only an
                // absent key is reported.
                List<Object> array = (List<Object>)dictionary[stName];
                target = new FriendRankingData[array.Count];
                int i = 0;
                foreach(var x in array)
                {
                    // Constructed per slot for the same reason as in the jagged parsers, since
                    // Core writes into an existing instance.
                    target[i] = new FriendRankingData();
                    Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                    ParseStruct_FriendRankingData_Core(tmp, ref target[i], ref stringBuilder);
                    ++i;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArrayArray_FriendRankingData(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref FriendRankingData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArrayArray_FriendRankingData(dictionary, stName, ref target, ref stringBuilder);
        }


         /// <summary>
         /// Same two-level walk as the TravelEventSubMissionData parser at the top, producing
         /// FriendRankingData rows. Each row is sized to its own inner list, so rows may differ in
         /// length.
         /// </summary>
         public static void ParseStructArrayArray_FriendRankingData(Dictionary<string, Object> dictionary, string stName, ref FriendRankingData[][] target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                List<Object> array = (List<Object>)dictionary[stName];
                target = new FriendRankingData[array.Count][];
                int i = 0;
                foreach(List<Object>  list in array)
                {
                    target[i] = new FriendRankingData[list.Count];
                    int n = 0;
                    foreach(var x in list)
                    {
                        target[i][n] = new FriendRankingData();
                        Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                        ParseStruct_FriendRankingData_Core(tmp, ref target[i][n], ref stringBuilder);
                        ++n;
                    }
                    ++i;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

		/// <summary>
		/// Helper-taking form of the status Core routine; it only forwards.
		/// </summary>
		private static void ParseStruct_HirobaStatus_Core(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, ref HirobaStatus target, ref System.Text.StringBuilder stringBuilder)
		{
		    ParseStruct_HirobaStatus_Core(dictionary, ref target, ref stringBuilder);
        }

		/// <summary>
		/// Fills three fields: rule_category as int, target_score as long and text as string. The
		/// reader for each must match the declared field type.
		/// </summary>
		private static void ParseStruct_HirobaStatus_Core(Dictionary<string, Object> dictionary, ref HirobaStatus target, ref System.Text.StringBuilder stringBuilder)
		{
			ServerResponseParseHelper.ParseInt(dictionary, "rule_category", ref target.rule_category, ref stringBuilder);
			ServerResponseParseHelper.ParseLong(dictionary, "target_score", ref target.target_score, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "text", ref target.text, ref stringBuilder);
        }

         public static void ParseStruct_HirobaStatus(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref HirobaStatus target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStruct_HirobaStatus(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Single-object parser for HirobaStatus, with the shared contract: a new instance on
         /// success, and a log line with target untouched when stName is absent.
         /// </summary>
         public static void ParseStruct_HirobaStatus(Dictionary<string, Object> dictionary, string stName, ref HirobaStatus target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                target = new HirobaStatus();
                Dictionary<string, object> tmp = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_HirobaStatus_Core(tmp, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

         public static void ParseStructArray_HirobaStatus(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref HirobaStatus[] target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStructArray_HirobaStatus(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Array parser for HirobaStatus. Every list element must be a dictionary and is parsed in
         /// place into its slot.
         /// </summary>
         public static void ParseStructArray_HirobaStatus(Dictionary<string, Object> dictionary, string stName, ref HirobaStatus[] target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                List<Object> array = (List<Object>)dictionary[stName];
                target = new HirobaStatus[array.Count];
                int i = 0;
                foreach(var x in array)
                {
                    target[i] = new HirobaStatus();
                    Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                    ParseStruct_HirobaStatus_Core(tmp, ref target[i], ref stringBuilder);
                    ++i;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArrayArray_HirobaStatus(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref HirobaStatus[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArrayArray_HirobaStatus(dictionary, stName, ref target, ref stringBuilder);
        }


         /// <summary>
         /// Jagged parser for HirobaStatus. The outer array is sized to the outer list, and each
         /// row to its inner list.
         /// </summary>
         public static void ParseStructArrayArray_HirobaStatus(Dictionary<string, Object> dictionary, string stName, ref HirobaStatus[][] target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                List<Object> array = (List<Object>)dictionary[stName];
                target = new HirobaStatus[array.Count][];
                int i = 0;
                foreach(List<Object>  list in array)
                {
                    target[i] = new HirobaStatus[list.Count];
                    int n = 0;
                    foreach(var x in list)
                    {
                        target[i][n] = new HirobaStatus();
                        Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                        ParseStruct_HirobaStatus_Core(tmp, ref target[i][n], ref stringBuilder);
                        ++n;
                    }
                    ++i;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

		/// <summary>
		/// Forwards to the static Core routine; the helper is unused.
		/// </summary>
		private static void ParseStruct_HirobaPlayResult_Core(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, ref HirobaPlayResult target, ref System.Text.StringBuilder stringBuilder)
		{
		    ParseStruct_HirobaPlayResult_Core(dictionary, ref target, ref stringBuilder);
        }

		/// <summary>
		/// Reads the play result's scalar fields in the listed order, then the nested prize data.
		/// Core itself checks no keys and returns no status, so a problem reported by one reader
		/// does not stop the later ones from running.
		/// </summary>
		private static void ParseStruct_HirobaPlayResult_Core(Dictionary<string, Object> dictionary, ref HirobaPlayResult target, ref System.Text.StringBuilder stringBuilder)
		{
			ServerResponseParseHelper.ParseInt(dictionary, "rule_category", ref target.rule_category, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "text", ref target.text, ref stringBuilder);
			ServerResponseParseHelper.ParseLong(dictionary, "target_score", ref target.target_score, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "target_user_name", ref target.target_user_name, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_success", ref target.is_success, ref stringBuilder);
			// Passes the outer dictionary with the key "prize_data" rather than a nested
			// dictionary, so the lookup of the prize object happens inside the PrizeData parser.
			// That parser writes into target.prize_data by ref with the same StringBuilder.
			ParseStruct_PrizeData(dictionary, "prize_data", ref target.prize_data, ref stringBuilder);
        }

         public static void ParseStruct_HirobaPlayResult(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref HirobaPlayResult target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStruct_HirobaPlayResult(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Parses one HirobaPlayResult under stName. The nested prize data is filled during the
         /// same Core pass, before this method returns.
         /// </summary>
         public static void ParseStruct_HirobaPlayResult(Dictionary<string, Object> dictionary, string stName, ref HirobaPlayResult target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                target = new HirobaPlayResult();
                Dictionary<string, object> tmp = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_HirobaPlayResult_Core(tmp, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

         public static void ParseStructArray_HirobaPlayResult(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref HirobaPlayResult[] target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStructArray_HirobaPlayResult(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Array parser for HirobaPlayResult. Each element runs the full Core, including its
         /// nested prize read, so a list of n results makes n prize lookups.
         /// </summary>
         public static void ParseStructArray_HirobaPlayResult(Dictionary<string, Object> dictionary, string stName, ref HirobaPlayResult[] target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                List<Object> array = (List<Object>)dictionary[stName];
                target = new HirobaPlayResult[array.Count];
                int i = 0;
                foreach(var x in array)
                {
                    target[i] = new HirobaPlayResult();
                    Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                    ParseStruct_HirobaPlayResult_Core(tmp, ref target[i], ref stringBuilder);
                    ++i;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArrayArray_HirobaPlayResult(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref HirobaPlayResult[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArrayArray_HirobaPlayResult(dictionary, stName, ref target, ref stringBuilder);
        }


         /// <summary>
         /// Jagged parser for HirobaPlayResult, following the same row-by-row allocation as the
         /// other array-of-array parsers.
         /// </summary>
         public static void ParseStructArrayArray_HirobaPlayResult(Dictionary<string, Object> dictionary, string stName, ref HirobaPlayResult[][] target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                List<Object> array = (List<Object>)dictionary[stName];
                target = new HirobaPlayResult[array.Count][];
                int i = 0;
                foreach(List<Object>  list in array)
                {
                    target[i] = new HirobaPlayResult[list.Count];
                    int n = 0;
                    foreach(var x in list)
                    {
                        target[i][n] = new HirobaPlayResult();
                        Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                        ParseStruct_HirobaPlayResult_Core(tmp, ref target[i][n], ref stringBuilder);
                        ++n;
                    }
                    ++i;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

		private static void ParseStruct_PresentData_Core(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, ref PresentData target, ref System.Text.StringBuilder stringBuilder)
		{
		    ParseStruct_PresentData_Core(dictionary, ref target, ref stringBuilder);
        }

		/// <summary>
		/// Reads a present's scalar fields, then its nested time bonus under "time_bonus" through
		/// ParseStruct_PresentTimeBonus in this file. If "time_bonus" is absent, that parser logs
		/// "convert error time_bonus" and does not assign target.time_bonus, so the field keeps
		/// what new PresentData() gave it.
		/// </summary>
		private static void ParseStruct_PresentData_Core(Dictionary<string, Object> dictionary, ref PresentData target, ref System.Text.StringBuilder stringBuilder)
		{
			// uid and remain_time are read as longs; prize_type, prize_id, prize_num and
			// is_onedari as ints; title and date as strings.
			ServerResponseParseHelper.ParseLong(dictionary, "uid", ref target.uid, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "prize_type", ref target.prize_type, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "prize_id", ref target.prize_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "prize_num", ref target.prize_num, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "title", ref target.title, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "date", ref target.date, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "is_onedari", ref target.is_onedari, ref stringBuilder);
			ServerResponseParseHelper.ParseLong(dictionary, "remain_time", ref target.remain_time, ref stringBuilder);
			// target.time_bonus is the ref destination. A present "time_bonus" value replaces the
			// field with a newly built PresentTimeBonus, and a non-dictionary value throws
			// InvalidCastException, ending the whole present parse.
			ParseStruct_PresentTimeBonus(dictionary, "time_bonus", ref target.time_bonus, ref stringBuilder);
        }

         public static void ParseStruct_PresentData(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref PresentData target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStruct_PresentData(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Single-object parser for PresentData. A nested time-bonus failure logged during Core
         /// does not change this method's own success path.
         /// </summary>
         public static void ParseStruct_PresentData(Dictionary<string, Object> dictionary, string stName, ref PresentData target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                target = new PresentData();
                Dictionary<string, object> tmp = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_PresentData_Core(tmp, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

         public static void ParseStructArray_PresentData(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref PresentData[] target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStructArray_PresentData(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Array parser for PresentData. Each element gets its own time-bonus lookup inside its
         /// own dictionary, so one present lacking it logs once and the others still parse.
         /// </summary>
         public static void ParseStructArray_PresentData(Dictionary<string, Object> dictionary, string stName, ref PresentData[] target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                List<Object> array = (List<Object>)dictionary[stName];
                target = new PresentData[array.Count];
                int i = 0;
                foreach(var x in array)
                {
                    target[i] = new PresentData();
                    Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                    ParseStruct_PresentData_Core(tmp, ref target[i], ref stringBuilder);
                    ++i;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArrayArray_PresentData(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref PresentData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArrayArray_PresentData(dictionary, stName, ref target, ref stringBuilder);
        }


         /// <summary>
         /// Jagged parser for PresentData; rows are allocated one at a time from each inner list's
         /// Count.
         /// </summary>
         public static void ParseStructArrayArray_PresentData(Dictionary<string, Object> dictionary, string stName, ref PresentData[][] target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                List<Object> array = (List<Object>)dictionary[stName];
                target = new PresentData[array.Count][];
                int i = 0;
                foreach(List<Object>  list in array)
                {
                    target[i] = new PresentData[list.Count];
                    int n = 0;
                    foreach(var x in list)
                    {
                        target[i][n] = new PresentData();
                        Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                        ParseStruct_PresentData_Core(tmp, ref target[i][n], ref stringBuilder);
                        ++n;
                    }
                    ++i;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

		/// <summary>
		/// Forwards to the static Core routine; the helper is not read.
		/// </summary>
		private static void ParseStruct_PresentTimeBonus_Core(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, ref PresentTimeBonus target, ref System.Text.StringBuilder stringBuilder)
		{
		    ParseStruct_PresentTimeBonus_Core(dictionary, ref target, ref stringBuilder);
        }

		/// <summary>
		/// Leaf of the PresentData parse with no nested records: five scalar reads, with
		/// remain_time read as a long.
		/// </summary>
		private static void ParseStruct_PresentTimeBonus_Core(Dictionary<string, Object> dictionary, ref PresentTimeBonus target, ref System.Text.StringBuilder stringBuilder)
		{
			ServerResponseParseHelper.ParseInt(dictionary, "sale_flg", ref target.sale_flg, ref stringBuilder);
			ServerResponseParseHelper.ParseLong(dictionary, "remain_time", ref target.remain_time, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "prize_type", ref target.prize_type, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "prize_id", ref target.prize_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "prize_num", ref target.prize_num, ref stringBuilder);
        }

         public static void ParseStruct_PresentTimeBonus(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref PresentTimeBonus target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStruct_PresentTimeBonus(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Called both by outside code and by the PresentData Core routine with stName
         /// "time_bonus". The same missing-key logging applies in both cases.
         /// </summary>
         public static void ParseStruct_PresentTimeBonus(Dictionary<string, Object> dictionary, string stName, ref PresentTimeBonus target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                target = new PresentTimeBonus();
                Dictionary<string, object> tmp = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_PresentTimeBonus_Core(tmp, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

         public static void ParseStructArray_PresentTimeBonus(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref PresentTimeBonus[] target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStructArray_PresentTimeBonus(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Array parser for PresentTimeBonus; the array length equals the list length, and an
         /// empty list yields an empty array.
         /// </summary>
         public static void ParseStructArray_PresentTimeBonus(Dictionary<string, Object> dictionary, string stName, ref PresentTimeBonus[] target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                List<Object> array = (List<Object>)dictionary[stName];
                target = new PresentTimeBonus[array.Count];
                int i = 0;
                foreach(var x in array)
                {
                    target[i] = new PresentTimeBonus();
                    Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                    ParseStruct_PresentTimeBonus_Core(tmp, ref target[i], ref stringBuilder);
                    ++i;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArrayArray_PresentTimeBonus(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref PresentTimeBonus[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArrayArray_PresentTimeBonus(dictionary, stName, ref target, ref stringBuilder);
        }


         /// <summary>
         /// Jagged parser for PresentTimeBonus; a non-list row throws at the foreach cast.
         /// </summary>
         public static void ParseStructArrayArray_PresentTimeBonus(Dictionary<string, Object> dictionary, string stName, ref PresentTimeBonus[][] target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                List<Object> array = (List<Object>)dictionary[stName];
                target = new PresentTimeBonus[array.Count][];
                int i = 0;
                foreach(List<Object>  list in array)
                {
                    target[i] = new PresentTimeBonus[list.Count];
                    int n = 0;
                    foreach(var x in list)
                    {
                        target[i][n] = new PresentTimeBonus();
                        Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                        ParseStruct_PresentTimeBonus_Core(tmp, ref target[i][n], ref stringBuilder);
                        ++n;
                    }
                    ++i;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

		/// <summary>
		/// Forwards to the static Core routine; the helper is ignored.
		/// </summary>
		private static void ParseStruct_CharacterGet_Core(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, ref CharacterGet target, ref System.Text.StringBuilder stringBuilder)
		{
		    ParseStruct_CharacterGet_Core(dictionary, ref target, ref stringBuilder);
        }

		/// <summary>
		/// Combines one int flag with three collections read from this same dictionary under
		/// "result", "enable_character_id_list" and "characters". The calls run in this order and
		/// none returns a status, so Core cannot stop early because of a logged problem.
		/// </summary>
		private static void ParseStruct_CharacterGet_Core(Dictionary<string, Object> dictionary, ref CharacterGet target, ref System.Text.StringBuilder stringBuilder)
		{
			ServerResponseParseHelper.ParseInt(dictionary, "is_character_get", ref target.is_character_get, ref stringBuilder);
			// The "result" list is parsed into target.result by the GachaResultData array parser,
			// which is also used for RoomItemGet below.
			ParseStructArray_GachaResultData(dictionary, "result", ref target.result, ref stringBuilder);
			// A plain list of ints goes through ParseIntArray rather than a record parser.
			ServerResponseParseHelper.ParseIntArray(dictionary, "enable_character_id_list", ref target.enable_character_id_list, ref stringBuilder);
			// "characters" is parsed into an array of CharacterData records by that type's array
			// parser with the same StringBuilder.
			ParseStructArray_CharacterData(dictionary, "characters", ref target.characters, ref stringBuilder);
        }

         public static void ParseStruct_CharacterGet(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref CharacterGet target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStruct_CharacterGet(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Single-object parser for CharacterGet. target is replaced before any of its three
         /// collections are read.
         /// </summary>
         public static void ParseStruct_CharacterGet(Dictionary<string, Object> dictionary, string stName, ref CharacterGet target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                target = new CharacterGet();
                Dictionary<string, object> tmp = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_CharacterGet_Core(tmp, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

         public static void ParseStructArray_CharacterGet(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref CharacterGet[] target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStructArray_CharacterGet(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Array parser for CharacterGet; each element carries its own collections, parsed during
         /// that element's Core pass.
         /// </summary>
         public static void ParseStructArray_CharacterGet(Dictionary<string, Object> dictionary, string stName, ref CharacterGet[] target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                List<Object> array = (List<Object>)dictionary[stName];
                target = new CharacterGet[array.Count];
                int i = 0;
                foreach(var x in array)
                {
                    target[i] = new CharacterGet();
                    Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                    ParseStruct_CharacterGet_Core(tmp, ref target[i], ref stringBuilder);
                    ++i;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArrayArray_CharacterGet(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref CharacterGet[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArrayArray_CharacterGet(dictionary, stName, ref target, ref stringBuilder);
        }


         /// <summary>
         /// Jagged parser for CharacterGet. Each row's length comes from its own inner list.
         /// </summary>
         public static void ParseStructArrayArray_CharacterGet(Dictionary<string, Object> dictionary, string stName, ref CharacterGet[][] target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                List<Object> array = (List<Object>)dictionary[stName];
                target = new CharacterGet[array.Count][];
                int i = 0;
                foreach(List<Object>  list in array)
                {
                    target[i] = new CharacterGet[list.Count];
                    int n = 0;
                    foreach(var x in list)
                    {
                        target[i][n] = new CharacterGet();
                        Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                        ParseStruct_CharacterGet_Core(tmp, ref target[i][n], ref stringBuilder);
                        ++n;
                    }
                    ++i;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

		/// <summary>
		/// Forwards to the static Core routine; the helper is unused.
		/// </summary>
		private static void ParseStruct_RoomItemGet_Core(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, ref RoomItemGet target, ref System.Text.StringBuilder stringBuilder)
		{
		    ParseStruct_RoomItemGet_Core(dictionary, ref target, ref stringBuilder);
        }

		/// <summary>
		/// Smallest composite here: an int flag plus the same "result" gacha list shape that
		/// CharacterGet reads.
		/// </summary>
		private static void ParseStruct_RoomItemGet_Core(Dictionary<string, Object> dictionary, ref RoomItemGet target, ref System.Text.StringBuilder stringBuilder)
		{
			ServerResponseParseHelper.ParseInt(dictionary, "is_room_item_get", ref target.is_room_item_get, ref stringBuilder);
			// Writes the parsed list into target.result by ref, so a present "result" key replaces
			// whatever array the record held.
			ParseStructArray_GachaResultData(dictionary, "result", ref target.result, ref stringBuilder);
        }

         public static void ParseStruct_RoomItemGet(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref RoomItemGet target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStruct_RoomItemGet(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Single-object parser for RoomItemGet. It logs and leaves target unchanged when stName
         /// is absent.
         /// </summary>
         public static void ParseStruct_RoomItemGet(Dictionary<string, Object> dictionary, string stName, ref RoomItemGet target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                target = new RoomItemGet();
                Dictionary<string, object> tmp = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_RoomItemGet_Core(tmp, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

         public static void ParseStructArray_RoomItemGet(this ServerResponseParseHelper helper, Dictionary<string, Object> dictionary, string stName, ref RoomItemGet[] target, ref System.Text.StringBuilder stringBuilder)
         {
             ParseStructArray_RoomItemGet(dictionary, stName, ref target, ref stringBuilder);
         }


         /// <summary>
         /// Array parser for RoomItemGet; every list element must be a dictionary.
         /// </summary>
         public static void ParseStructArray_RoomItemGet(Dictionary<string, Object> dictionary, string stName, ref RoomItemGet[] target, ref System.Text.StringBuilder stringBuilder)
         {
		    if (dictionary.ContainsKey(stName))
            {
                List<Object> array = (List<Object>)dictionary[stName];
                // Sized from the list before parsing, so a cast failure on a later element leaves
                // earlier slots filled and later ones at their defaults in the already assigned
                // target.
                target = new RoomItemGet[array.Count];
                int i = 0;
                foreach(var x in array)
                {
                    target[i] = new RoomItemGet();
                    Dictionary<string, object> tmp = (Dictionary<string, object>)x;
                    ParseStruct_RoomItemGet_Core(tmp, ref target[i], ref stringBuilder);
                    ++i;
                }
            }
            else
            {
                // Same missing-key report as every other parser here. No exception is raised, and
                // the caller learns of it only from the StringBuilder.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
    }
}
