/*
 * Turns decoded server data, held as nested Dictionary<string, object> and List<object> values,
 * into typed records: SkillStatus jagged arrays, and CpShopProductData, MDBase, CmnMessage,
 * CharacterBase, PuzzleItemBase, SkillExpBase and FairytaleBase. For each of the latter types, a
 * private core routine copies fields by fixed key names through ServerResponseParseHelper's
 * ParseInt, ParseString and ParseStringArray. The single, array and jagged readers look up a table
 * name, allocate fresh targets and pass each inner dictionary to that core. Overloads taking a
 * ServerResponseParseHelper receiver ignore it and forward to the same-named static overload. A
 * missing table name appends a line to the shared StringBuilder and leaves target untouched.
 */
using System.Collections.Generic;
using System.Text;
using Framework;

namespace Telrorex.Network
{
    /// <summary>
    /// 不完全なクラスであるServerResponeParseHelperへ使用者が拡張メソッドを追加できるようにした静的クラス.
    /// </summary>
	public static partial class ServerResponseParseHelperExtension
	{
        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStructArrayArray_SkillStatus(Dictionary<string, object> dictionary, string stName, ref SkillStatus[][] target, ref StringBuilder stringBuilder)
        {
            // Reads a table whose value is a list of lists of field dictionaries into a jagged
            // SkillStatus array. The outer array and each inner array are sized from the list
            // counts before they are filled. When stName is absent, only a convert error line is
            // appended, and target keeps whatever the caller passed in.
            if (dictionary.ContainsKey(stName))
            {
                // The direct cast throws InvalidCastException if the table holds anything other
                // than a List<object>. There is no fallback path.
                var args = (List<object>)dictionary[stName];
                // This replaces the caller's array rather than filling it. Because target is
                // passed by ref, the caller already sees this new array if a later cast throws
                // partway through.
                target = new SkillStatus[args.Count][];
                // baseCount moves in step with the foreach, so row k of the list lands in
                // target[k].
                var baseCount = 0;
                foreach (var ar in args)
                {
                    // Each row must itself be a List<object>. Example: [[a, b], [c]] gives
                    // target.Length 2, target[0].Length 2 and target[1].Length 1. An empty row
                    // gives a zero-length inner array, not null.
                    var arg = (List<object>)ar;
                    target[baseCount] = new SkillStatus[arg.Count];
                    // i restarts at zero for every row, so it indexes only within the current
                    // inner array.
                    var i = 0;
                    foreach (var dict in arg)
                    {
                        // A fresh SkillStatus goes into the slot before parsing, so nothing from
                        // an earlier array can leak into this element.
                        target[baseCount][i] = new SkillStatus();
                        var arr = (Dictionary<string, object>)dict;
                        // Passing ref target[baseCount][i] lets the core write into the slot
                        // itself, whether SkillStatus is a class or a struct. The same builder
                        // collects messages for every element.
                        ParseStruct_SkillStatus_Core(arr, ref target[baseCount][i], ref stringBuilder);
                        ++i;
                    }
                    // This advances only after the whole row is filled, which keeps the outer
                    // index aligned with the list position.
                    ++baseCount;
                }
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_CpShopProductData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CpShopProductData target, ref StringBuilder stringBuilder)
        {
            // The helper is not used. The call resolves to the three-parameter static core below,
            // not back to this method, because it passes one argument fewer.
            ParseStruct_CpShopProductData_Core(dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_CpShopProductData_Core(Dictionary<string, object> dictionary, ref CpShopProductData target, ref StringBuilder stringBuilder)
        {
            // Copies each CpShopProductData field from the key of the same name. product_id and
            // sales_msg are read as strings, and the other nine fields as ints. The string
            // literals, not the field names, decide which dictionary entries are read, so a rename
            // must keep each key literal intact.
            ServerResponseParseHelper.ParseString(dictionary, "product_id", ref target.product_id, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "platform_id", ref target.platform_id, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "store", ref target.store, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
            // The three add_cp_ values are read independently. Nothing here checks that
            // add_cp_total relates to add_cp_buy and add_cp_free.
            ServerResponseParseHelper.ParseInt(dictionary, "add_cp_total", ref target.add_cp_total, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "add_cp_buy", ref target.add_cp_buy, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "add_cp_free", ref target.add_cp_free, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "group_id", ref target.group_id, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "sale_flg", ref target.sale_flg, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "bonus_percent", ref target.bonus_percent, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "sales_msg", ref target.sales_msg, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_CpShopProductData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CpShopProductData target, ref StringBuilder stringBuilder)
        {
            // Forwards to the four-parameter static overload. The helper instance plays no part in
            // the result.
            ParseStruct_CpShopProductData(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_CpShopProductData(Dictionary<string, object> dictionary, string stName, ref CpShopProductData target, ref StringBuilder stringBuilder)
        {
            // Reads one CpShopProductData from dictionary[stName], whose value must be a field
            // dictionary rather than a list. For example, a missing stName of "product" appends
            // the line "convert error product" and leaves target as it was.
            if (dictionary.ContainsKey(stName))
            {
                // Because a new instance is assigned before parsing, no values from the caller's
                // previous object survive into the result.
                target = new CpShopProductData();
                // The cast throws if the stored value is a list or any other non-dictionary type.
                var arr = (Dictionary<string, object>)dictionary[stName];
                // The core fills the freshly created target in place through the ref parameter.
                ParseStruct_CpShopProductData_Core(arr, ref target, ref stringBuilder);
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[] 結果格納参照</param>
        public static void ParseStructArray_CpShopProductData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CpShopProductData[] target, ref StringBuilder stringBuilder)
        {
            // Forwards unchanged to the static array overload below. The receiver does not affect
            // the outcome.
            ParseStructArray_CpShopProductData(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[] 結果格納参照</param>
        public static void ParseStructArray_CpShopProductData(Dictionary<string, object> dictionary, string stName, ref CpShopProductData[] target, ref StringBuilder stringBuilder)
        {
            // Reads a list of field dictionaries into a CpShopProductData array sized to the list.
            // Three entries fill indices 0 to 2; an empty list gives a zero-length array, not
            // null.
            if (dictionary.ContainsKey(stName))
            {
                var args = (List<object>)dictionary[stName];
                // The array is allocated before the loop, so the caller's variable already points
                // at it if an element cast throws partway.
                target = new CpShopProductData[args.Count];
                var i = 0;
                // i advances once per element and keeps list order. Elements are neither filtered
                // nor deduplicated, so repeated product entries stay in separate slots.
                foreach (var dict in args)
                {
                    // Each slot gets its own new instance before its fields are read.
                    target[i] = new CpShopProductData();
                    // Every list element must be a Dictionary<string, object>; a nested list here
                    // throws InvalidCastException.
                    var arr = (Dictionary<string, object>)dict;
                    ParseStruct_CpShopProductData_Core(arr, ref target[i], ref stringBuilder);
                    // Incrementing after the core call keeps i equal to the position of the
                    // element just parsed plus one.
                    ++i;
                }
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[][] 結果格納参照</param>
        public static void ParseStructArrayArray_CpShopProductData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CpShopProductData[][] target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static jagged overload; helper is ignored.
            ParseStructArrayArray_CpShopProductData(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[][] 結果格納参照</param>
        public static void ParseStructArrayArray_CpShopProductData(Dictionary<string, object> dictionary, string stName, ref CpShopProductData[][] target, ref StringBuilder stringBuilder)
        {
            // Reads a list of lists into a jagged CpShopProductData array, with one inner array
            // per row sized to that row. A missing key is reported with the same convert error
            // line as the other readers.
            if (dictionary.ContainsKey(stName))
            {
                var args = (List<object>)dictionary[stName];
                // Only the outer dimension is known at this point; each inner array is created
                // when its row is reached.
                target = new CpShopProductData[args.Count][];
                var baseCount = 0;
                foreach (var ar in args)
                {
                    // Example: rows [[p1, p2, p3], []] produce target[0].Length 3 and
                    // target[1].Length 0. Each row must be a List<object>.
                    var arg = (List<object>)ar;
                    target[baseCount] = new CpShopProductData[arg.Count];
                    var i = 0;
                    foreach (var dict in arg)
                    {
                        // A fresh element is created per leaf, so rows share no instances.
                        target[baseCount][i] = new CpShopProductData();
                        var arr = (Dictionary<string, object>)dict;
                        // The core writes through the slot reference, so the new instance in
                        // target[baseCount][i] receives the parsed fields.
                        ParseStruct_CpShopProductData_Core(arr, ref target[baseCount][i], ref stringBuilder);
                        ++i;
                    }
                    ++baseCount;
                }
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_MDBase_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref MDBase target, ref StringBuilder stringBuilder)
        {
            // helper is unused. This resolves to the three-parameter MDBase core, since that
            // overload takes one parameter fewer.
            ParseStruct_MDBase_Core(dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_MDBase_Core(Dictionary<string, object> dictionary, ref MDBase target, ref StringBuilder stringBuilder)
        {
            // MDBase holds just two strings, read from the keys name and data. Both go through
            // ParseString with the shared builder.
            ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "data", ref target.data, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_MDBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref MDBase target, ref StringBuilder stringBuilder)
        {
            // Delegates to the static single-record MDBase reader.
            ParseStruct_MDBase(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_MDBase(Dictionary<string, object> dictionary, string stName, ref MDBase target, ref StringBuilder stringBuilder)
        {
            // When stName exists, its value must be a single field dictionary. A missing key
            // leaves target as passed and adds one convert error line naming the table.
            if (dictionary.ContainsKey(stName))
            {
                // Uses a fresh instance so nothing from the caller's earlier MDBase carries over
                // into this result.
                target = new MDBase();
                var arr = (Dictionary<string, object>)dictionary[stName];
                // Only the inner dictionary is handed on; the outer dictionary and stName play no
                // further part.
                ParseStruct_MDBase_Core(arr, ref target, ref stringBuilder);
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[] 結果格納参照</param>
        public static void ParseStructArray_MDBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref MDBase[] target, ref StringBuilder stringBuilder)
        {
            // Same as the static array overload; the receiver does not affect the result.
            ParseStructArray_MDBase(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[] 結果格納参照</param>
        public static void ParseStructArray_MDBase(Dictionary<string, object> dictionary, string stName, ref MDBase[] target, ref StringBuilder stringBuilder)
        {
            // Each list element becomes one MDBase, in list order. An empty list yields an empty
            // array, and a missing table leaves target unchanged.
            if (dictionary.ContainsKey(stName))
            {
                var args = (List<object>)dictionary[stName];
                // The length comes from args.Count, so the loop fills exactly that many slots.
                target = new MDBase[args.Count];
                var i = 0;
                foreach (var dict in args)
                {
                    // Each slot gets a new MDBase before the core writes name and data into it.
                    target[i] = new MDBase();
                    // A non-dictionary element throws here and stops the loop. Slots after it
                    // never get a fresh instance or parsed values.
                    var arr = (Dictionary<string, object>)dict;
                    ParseStruct_MDBase_Core(arr, ref target[i], ref stringBuilder);
                    ++i;
                }
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[][] 結果格納参照</param>
        public static void ParseStructArrayArray_MDBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref MDBase[][] target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static jagged MDBase reader.
            ParseStructArrayArray_MDBase(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[][] 結果格納参照</param>
        public static void ParseStructArrayArray_MDBase(Dictionary<string, object> dictionary, string stName, ref MDBase[][] target, ref StringBuilder stringBuilder)
        {
            // Performs a two-level read: the outer list gives target's length, each inner list
            // gives the length of its row, and the MDBase core parses every leaf dictionary.
            if (dictionary.ContainsKey(stName))
            {
                var args = (List<object>)dictionary[stName];
                // Inner arrays start out unassigned and are filled row by row in the loop below.
                target = new MDBase[args.Count][];
                var baseCount = 0;
                foreach (var ar in args)
                {
                    // Rows are cast independently, so rows of different lengths are fine. For
                    // example, [[x], [y, z]] gives row lengths 1 and 2.
                    var arg = (List<object>)ar;
                    target[baseCount] = new MDBase[arg.Count];
                    var i = 0;
                    foreach (var dict in arg)
                    {
                        // A new MDBase per leaf keeps every element independent of the others.
                        target[baseCount][i] = new MDBase();
                        var arr = (Dictionary<string, object>)dict;
                        ParseStruct_MDBase_Core(arr, ref target[baseCount][i], ref stringBuilder);
                        ++i;
                    }
                    // baseCount advances only after a whole row is filled, keeping the outer index
                    // and the list position aligned.
                    ++baseCount;
                }
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_CmnMessage_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CmnMessage target, ref StringBuilder stringBuilder)
        {
            // helper is not consulted; the call resolves to the three-parameter CmnMessage core.
            ParseStruct_CmnMessage_Core(dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_CmnMessage_Core(Dictionary<string, object> dictionary, ref CmnMessage target, ref StringBuilder stringBuilder)
        {
            // CmnMessage pairs an int id with a string message, read from the keys id and message.
            ServerResponseParseHelper.ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "message", ref target.message, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_CmnMessage(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CmnMessage target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static single-record CmnMessage reader; the receiver is not used.
            ParseStruct_CmnMessage(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_CmnMessage(Dictionary<string, object> dictionary, string stName, ref CmnMessage target, ref StringBuilder stringBuilder)
        {
            // This is the single CmnMessage reader: the table's value must be a dictionary holding
            // id and message. A missing stName only logs a convert error line.
            if (dictionary.ContainsKey(stName))
            {
                // Replacing target here discards any previous message object the caller held.
                target = new CmnMessage();
                var arr = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_CmnMessage_Core(arr, ref target, ref stringBuilder);
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[] 結果格納参照</param>
        public static void ParseStructArray_CmnMessage(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CmnMessage[] target, ref StringBuilder stringBuilder)
        {
            // Forwards unchanged to the static CmnMessage array reader.
            ParseStructArray_CmnMessage(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[] 結果格納参照</param>
        public static void ParseStructArray_CmnMessage(Dictionary<string, object> dictionary, string stName, ref CmnMessage[] target, ref StringBuilder stringBuilder)
        {
            // Builds one CmnMessage per list entry. If the list holds duplicate ids, each entry
            // still gets its own slot, since nothing here checks ids.
            if (dictionary.ContainsKey(stName))
            {
                var args = (List<object>)dictionary[stName];
                // The length is fixed from args.Count, so the array always matches the list size
                // exactly.
                target = new CmnMessage[args.Count];
                var i = 0;
                foreach (var dict in args)
                {
                    // Each element is created fresh before parsing, so no slot is shared.
                    target[i] = new CmnMessage();
                    var arr = (Dictionary<string, object>)dict;
                    ParseStruct_CmnMessage_Core(arr, ref target[i], ref stringBuilder);
                    ++i;
                }
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[][] 結果格納参照</param>
        public static void ParseStructArrayArray_CmnMessage(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CmnMessage[][] target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static jagged CmnMessage reader; helper has no effect.
            ParseStructArrayArray_CmnMessage(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[][] 結果格納参照</param>
        public static void ParseStructArrayArray_CmnMessage(Dictionary<string, object> dictionary, string stName, ref CmnMessage[][] target, ref StringBuilder stringBuilder)
        {
            // This is the jagged CmnMessage reader: each row of the outer list becomes its own
            // array of messages.
            if (dictionary.ContainsKey(stName))
            {
                var args = (List<object>)dictionary[stName];
                // Only the number of rows is known here; each row's length is taken from its own
                // list.
                target = new CmnMessage[args.Count][];
                var baseCount = 0;
                foreach (var ar in args)
                {
                    var arg = (List<object>)ar;
                    // The inner array is sized per row before its elements are parsed.
                    target[baseCount] = new CmnMessage[arg.Count];
                    var i = 0;
                    foreach (var dict in arg)
                    {
                        // Each leaf gets a new CmnMessage so the core fills a clean instance.
                        target[baseCount][i] = new CmnMessage();
                        var arr = (Dictionary<string, object>)dict;
                        ParseStruct_CmnMessage_Core(arr, ref target[baseCount][i], ref stringBuilder);
                        ++i;
                    }
                    ++baseCount;
                }
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_CharacterBase_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CharacterBase target, ref StringBuilder stringBuilder)
        {
            // helper is ignored; the call resolves to the three-parameter CharacterBase core.
            ParseStruct_CharacterBase_Core(dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_CharacterBase_Core(Dictionary<string, object> dictionary, ref CharacterBase target, ref StringBuilder stringBuilder)
        {
            // Reads fifteen CharacterBase fields. Ten are ints; name, name_en, skill_name and
            // skill_description are strings. skill_effect_description alone is read as a string
            // array.
            ServerResponseParseHelper.ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "name_en", ref target.name_en, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "color", ref target.color, ref stringBuilder);
            // fairytale_id is copied as a plain int; nothing here links it to a FairytaleBase
            // record.
            ServerResponseParseHelper.ParseInt(dictionary, "fairytale_id", ref target.fairytale_id, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "sprite_id", ref target.sprite_id, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "shape", ref target.shape, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "skill_id", ref target.skill_id, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "skill_name", ref target.skill_name, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "skill_description", ref target.skill_description, ref stringBuilder);
            // This is the only field in these core routines read with ParseStringArray rather than
            // a scalar parser.
            ServerResponseParseHelper.ParseStringArray(dictionary, "skill_effect_description", ref target.skill_effect_description, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "skill_level_max", ref target.skill_level_max, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "default_score", ref target.default_score, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "default_max_level", ref target.default_max_level, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "exp_type", ref target.exp_type, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_CharacterBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterBase target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static single-record CharacterBase reader.
            ParseStruct_CharacterBase(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_CharacterBase(Dictionary<string, object> dictionary, string stName, ref CharacterBase target, ref StringBuilder stringBuilder)
        {
            // This is the single CharacterBase reader; target is replaced only when stName is
            // present.
            if (dictionary.ContainsKey(stName))
            {
                // A fresh instance ensures all fifteen fields come from this dictionary or keep
                // new-object defaults.
                target = new CharacterBase();
                var arr = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_CharacterBase_Core(arr, ref target, ref stringBuilder);
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[] 結果格納参照</param>
        public static void ParseStructArray_CharacterBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterBase[] target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static CharacterBase array reader; helper is unused.
            ParseStructArray_CharacterBase(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[] 結果格納参照</param>
        public static void ParseStructArray_CharacterBase(Dictionary<string, object> dictionary, string stName, ref CharacterBase[] target, ref StringBuilder stringBuilder)
        {
            // Parses a list of character dictionaries in order. For example, two entries give
            // target[0] and target[1], each created fresh before its fields are read.
            if (dictionary.ContainsKey(stName))
            {
                var args = (List<object>)dictionary[stName];
                target = new CharacterBase[args.Count];
                var i = 0;
                foreach (var dict in args)
                {
                    // Each slot is filled with a new CharacterBase before parsing.
                    target[i] = new CharacterBase();
                    var arr = (Dictionary<string, object>)dict;
                    // ref target[i] hands the array slot itself to the core, so no copy-back step
                    // is needed.
                    ParseStruct_CharacterBase_Core(arr, ref target[i], ref stringBuilder);
                    ++i;
                }
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[][] 結果格納参照</param>
        public static void ParseStructArrayArray_CharacterBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterBase[][] target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static jagged CharacterBase reader.
            ParseStructArrayArray_CharacterBase(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[][] 結果格納参照</param>
        public static void ParseStructArrayArray_CharacterBase(Dictionary<string, object> dictionary, string stName, ref CharacterBase[][] target, ref StringBuilder stringBuilder)
        {
            // This is the jagged CharacterBase reader with per-row sizing. A missing stName
            // appends a convert error line and returns without touching target.
            if (dictionary.ContainsKey(stName))
            {
                var args = (List<object>)dictionary[stName];
                // The outer array length equals the number of rows in the list.
                target = new CharacterBase[args.Count][];
                var baseCount = 0;
                foreach (var ar in args)
                {
                    var arg = (List<object>)ar;
                    // An empty inner list yields a zero-length row, not null.
                    target[baseCount] = new CharacterBase[arg.Count];
                    var i = 0;
                    foreach (var dict in arg)
                    {
                        // Each leaf character gets its own new instance.
                        target[baseCount][i] = new CharacterBase();
                        var arr = (Dictionary<string, object>)dict;
                        ParseStruct_CharacterBase_Core(arr, ref target[baseCount][i], ref stringBuilder);
                        ++i;
                    }
                    ++baseCount;
                }
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_PuzzleItemBase_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref PuzzleItemBase target, ref StringBuilder stringBuilder)
        {
            // helper is ignored; the call resolves to the three-parameter PuzzleItemBase core.
            ParseStruct_PuzzleItemBase_Core(dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_PuzzleItemBase_Core(Dictionary<string, object> dictionary, ref PuzzleItemBase target, ref StringBuilder stringBuilder)
        {
            // PuzzleItemBase reads puzzle_item_id and price as ints, and name and description as
            // strings.
            ServerResponseParseHelper.ParseInt(dictionary, "puzzle_item_id", ref target.puzzle_item_id, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "description", ref target.description, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_PuzzleItemBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PuzzleItemBase target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static single-record PuzzleItemBase reader.
            ParseStruct_PuzzleItemBase(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_PuzzleItemBase(Dictionary<string, object> dictionary, string stName, ref PuzzleItemBase target, ref StringBuilder stringBuilder)
        {
            // This is the single PuzzleItemBase reader; the value at stName must be a dictionary,
            // not a list.
            if (dictionary.ContainsKey(stName))
            {
                // The caller's previous object is replaced, so none of its values remain.
                target = new PuzzleItemBase();
                var arr = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_PuzzleItemBase_Core(arr, ref target, ref stringBuilder);
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[] 結果格納参照</param>
        public static void ParseStructArray_PuzzleItemBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PuzzleItemBase[] target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static PuzzleItemBase array reader.
            ParseStructArray_PuzzleItemBase(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[] 結果格納参照</param>
        public static void ParseStructArray_PuzzleItemBase(Dictionary<string, object> dictionary, string stName, ref PuzzleItemBase[] target, ref StringBuilder stringBuilder)
        {
            // Creates one PuzzleItemBase per list element, indexed by position; an empty list
            // gives an empty array.
            if (dictionary.ContainsKey(stName))
            {
                var args = (List<object>)dictionary[stName];
                // The array is sized once from the list count and never resized.
                target = new PuzzleItemBase[args.Count];
                var i = 0;
                foreach (var dict in args)
                {
                    // A new instance per slot keeps the elements independent.
                    target[i] = new PuzzleItemBase();
                    var arr = (Dictionary<string, object>)dict;
                    ParseStruct_PuzzleItemBase_Core(arr, ref target[i], ref stringBuilder);
                    ++i;
                }
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[][] 結果格納参照</param>
        public static void ParseStructArrayArray_PuzzleItemBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PuzzleItemBase[][] target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static jagged PuzzleItemBase reader.
            ParseStructArrayArray_PuzzleItemBase(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[][] 結果格納参照</param>
        public static void ParseStructArrayArray_PuzzleItemBase(Dictionary<string, object> dictionary, string stName, ref PuzzleItemBase[][] target, ref StringBuilder stringBuilder)
        {
            // This is the jagged PuzzleItemBase reader; the outer and inner lengths come from the
            // list counts.
            if (dictionary.ContainsKey(stName))
            {
                var args = (List<object>)dictionary[stName];
                // Rows are allocated later, one per outer list entry.
                target = new PuzzleItemBase[args.Count][];
                var baseCount = 0;
                foreach (var ar in args)
                {
                    var arg = (List<object>)ar;
                    target[baseCount] = new PuzzleItemBase[arg.Count];
                    var i = 0;
                    foreach (var dict in arg)
                    {
                        // Each leaf is a fresh instance that the core fills through the slot
                        // reference.
                        target[baseCount][i] = new PuzzleItemBase();
                        var arr = (Dictionary<string, object>)dict;
                        ParseStruct_PuzzleItemBase_Core(arr, ref target[baseCount][i], ref stringBuilder);
                        ++i;
                    }
                    // Advanced after each row so the next row goes into the next outer slot.
                    ++baseCount;
                }
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_SkillExpBase_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref SkillExpBase target, ref StringBuilder stringBuilder)
        {
            // helper is ignored; the call resolves to the three-parameter SkillExpBase core.
            ParseStruct_SkillExpBase_Core(dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_SkillExpBase_Core(Dictionary<string, object> dictionary, ref SkillExpBase target, ref StringBuilder stringBuilder)
        {
            // SkillExpBase reads lv, acc_exp and next_need_exp as ints; no relation among them is
            // checked here.
            ServerResponseParseHelper.ParseInt(dictionary, "lv", ref target.lv, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "acc_exp", ref target.acc_exp, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "next_need_exp", ref target.next_need_exp, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_SkillExpBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref SkillExpBase target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static single-record SkillExpBase reader.
            ParseStruct_SkillExpBase(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_SkillExpBase(Dictionary<string, object> dictionary, string stName, ref SkillExpBase target, ref StringBuilder stringBuilder)
        {
            // This is the single SkillExpBase reader, with the same missing-key handling as the
            // other readers: one convert error line, and target unchanged.
            if (dictionary.ContainsKey(stName))
            {
                // A new instance means the three level values all come from this dictionary.
                target = new SkillExpBase();
                var arr = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_SkillExpBase_Core(arr, ref target, ref stringBuilder);
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[] 結果格納参照</param>
        public static void ParseStructArray_SkillExpBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref SkillExpBase[] target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static SkillExpBase array reader.
            ParseStructArray_SkillExpBase(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[] 結果格納参照</param>
        public static void ParseStructArray_SkillExpBase(Dictionary<string, object> dictionary, string stName, ref SkillExpBase[] target, ref StringBuilder stringBuilder)
        {
            // Builds a SkillExpBase array in list order. The code neither sorts by lv nor checks
            // for repeated levels.
            if (dictionary.ContainsKey(stName))
            {
                var args = (List<object>)dictionary[stName];
                // The length equals the list count; for example, five level entries give indices 0
                // to 4.
                target = new SkillExpBase[args.Count];
                var i = 0;
                foreach (var dict in args)
                {
                    // Each level entry gets its own new instance before parsing.
                    target[i] = new SkillExpBase();
                    var arr = (Dictionary<string, object>)dict;
                    ParseStruct_SkillExpBase_Core(arr, ref target[i], ref stringBuilder);
                    ++i;
                }
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[][] 結果格納参照</param>
        public static void ParseStructArrayArray_SkillExpBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref SkillExpBase[][] target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static jagged SkillExpBase reader.
            ParseStructArrayArray_SkillExpBase(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[][] 結果格納参照</param>
        public static void ParseStructArrayArray_SkillExpBase(Dictionary<string, object> dictionary, string stName, ref SkillExpBase[][] target, ref StringBuilder stringBuilder)
        {
            // This is the jagged SkillExpBase reader: one inner array per outer list entry, each
            // sized to its own list.
            if (dictionary.ContainsKey(stName))
            {
                var args = (List<object>)dictionary[stName];
                // The outer dimension is fixed here; inner arrays are assigned inside the loop.
                target = new SkillExpBase[args.Count][];
                var baseCount = 0;
                foreach (var ar in args)
                {
                    var arg = (List<object>)ar;
                    target[baseCount] = new SkillExpBase[arg.Count];
                    var i = 0;
                    foreach (var dict in arg)
                    {
                        // A fresh leaf instance is created before the core writes into it.
                        target[baseCount][i] = new SkillExpBase();
                        var arr = (Dictionary<string, object>)dict;
                        ParseStruct_SkillExpBase_Core(arr, ref target[baseCount][i], ref stringBuilder);
                        ++i;
                    }
                    ++baseCount;
                }
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_FairytaleBase_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref FairytaleBase target, ref StringBuilder stringBuilder)
        {
            // helper is ignored; the call resolves to the three-parameter FairytaleBase core.
            ParseStruct_FairytaleBase_Core(dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータを辞書変数からパースする際の、実態を記載する.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        private static void ParseStruct_FairytaleBase_Core(Dictionary<string, object> dictionary, ref FairytaleBase target, ref StringBuilder stringBuilder)
        {
            // FairytaleBase reads an int id and three strings: name, normal_bgm_name and
            // fever_bgm_name.
            ServerResponseParseHelper.ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "normal_bgm_name", ref target.normal_bgm_name, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "fever_bgm_name", ref target.fever_bgm_name, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_FairytaleBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref FairytaleBase target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static single-record FairytaleBase reader.
            ParseStruct_FairytaleBase(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct 結果格納参照</param>
        public static void ParseStruct_FairytaleBase(Dictionary<string, object> dictionary, string stName, ref FairytaleBase target, ref StringBuilder stringBuilder)
        {
            // This is the single FairytaleBase reader. On a missing stName, target is left as
            // passed in and a convert error line is appended.
            if (dictionary.ContainsKey(stName))
            {
                // The caller's previous FairytaleBase is replaced by a new one before parsing.
                target = new FairytaleBase();
                var arr = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_FairytaleBase_Core(arr, ref target, ref stringBuilder);
            }
            else stringBuilder.AppendLine("convert error " + stName);
        }

        /// <summary>
        /// NewTableStruct型のデータをDictionaryから読み込む.
        /// </summary>
        /// <param name="dictionary">data[GS_CM_PHP_KEY_DATA]。辞書型から読み込む対象.</param>
        /// <param name="stName">テーブル名</param>
        /// <param name="target">NewTableStruct[] 結果格納参照</param>
        public static void ParseStructArray_FairytaleBase(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref FairytaleBase[] target, ref StringBuilder stringBuilder)
        {
            // Forwards to the static array overload of the same name; as elsewhere, helper does
            // not influence the result.
            ParseStructArray_FairytaleBase(dictionary, stName, ref target, ref stringBuilder);
        }
	}
}
