/*
 * Converts an already-decoded server response, held as nested Dictionary<string, object> and
 * List<object> values, into typed objects such as UserRankBase, RoomItemBase and
 * CollectionEventStatus. Each type has a _Core method that copies that type's keys from one object
 * dictionary into its fields. A single-object parser, an array parser and a jagged-array parser
 * wrap that _Core method. A wrapper only writes to target when stName is present; when it is
 * absent, it appends a "convert error" line to the shared StringBuilder instead. Extension
 * overloads on Framework.ServerResponseParseHelper ignore the helper and forward to the static
 * versions, so one builder collects every missing-key report for a response.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Telrorex.Network{
    public static partial class ServerResponseParseHelperExtension
    {
        /// <summary>
        /// Looks up stName and treats its value as a list of object dictionaries. It replaces
        /// target with a FairytaleBase array of the same length and fills each slot through
        /// ParseStruct_FairytaleBase_Core. For example, a list of three dictionaries gives
        /// target.Length 3, with slots 0, 1 and 2 filled in list order. When the key is absent,
        /// target keeps whatever array the caller passed in, which may be null.
        /// </summary>
        public static void ParseStructArray_FairytaleBase(Dictionary<string, object> dictionary, string stName, ref FairytaleBase[] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                // The cast throws InvalidCastException if the value under stName is not a
                // List<object>, for instance when the server sent a single object dictionary
                // instead of a list.
                List<object> list = (List<object>)dictionary[stName];
                // target is replaced before the loop runs. If a later element fails to cast, the
                // caller is left with the new array, and the slots after the failing element keep
                // their default value.
                target = new FairytaleBase[list.Count];
                int i = 0;
                foreach (object obj in list)
                {
                    // Each slot gets a fresh instance before _Core fills it. Any field whose key
                    // is absent from this element therefore keeps the type's initial value and
                    // never shows data from another element.
                    target[i] = new FairytaleBase();
                    // Every list element must be an object dictionary. A nested list or a scalar
                    // here throws InvalidCastException and stops the rest of the parse.
                    Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                    // Passing target[i] by ref hands _Core the array slot itself, so the fields it
                    // writes land in the element stored in the array.
                    ParseStruct_FairytaleBase_Core(obj_dictionary, ref target[i], ref stringBuilder);
                    // foreach provides no index, so i is the write position and must advance once
                    // per element to stay in step with list order.
                    i++;
                }
            }
            else
            {
                // Only a missing key is reported. An empty list is not an error and simply
                // produces a zero-length array.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// The helper instance is not used. This overload exists so call sites can use extension
        /// syntax, and it forwards unchanged to the static version below.
        /// </summary>
        public static void ParseStructArrayArray_FairytaleBase(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref FairytaleBase[][] target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStructArrayArray_FairytaleBase(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Reads stName as a list of lists of object dictionaries and builds a jagged array whose
        /// rows may differ in length. For example, [[d1, d2], [d3]] gives target.Length 2,
        /// target[0].Length 2 and target[1].Length 1.
        /// </summary>
        public static void ParseStructArrayArray_FairytaleBase(Dictionary<string, object> dictionary, string stName, ref FairytaleBase[][] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                // The outer value must be a List<object>, or this cast throws before target is
                // touched.
                List<object> list = (List<object>)dictionary[stName];
                // Only the outer dimension is allocated here. Each row is allocated inside the
                // loop, from the size of its own inner list.
                target = new FairytaleBase[list.Count][];
                int i = 0;
                // Declaring the loop variable as List<object> makes foreach cast each outer
                // element. A non-list element throws InvalidCastException, and a null element
                // passes the cast but fails on innerList.Count in the next line.
                foreach (List<object> innerList in list)
                {
                    target[i] = new FairytaleBase[innerList.Count];
                    // j restarts at 0 for every row, because it indexes within the current row
                    // only.
                    int j = 0;
                    foreach (object obj in innerList)
                    {
                        // A new instance per cell keeps fields missing from this dictionary at
                        // their initial values.
                        target[i][j] = new FairytaleBase();
                        Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                        // ref target[i][j] lets _Core write straight into the cell held by the row
                        // array.
                        ParseStruct_FairytaleBase_Core(obj_dictionary, ref target[i][j], ref stringBuilder);
                        j++;
                    }
                    // i advances only after a whole row is filled, so row i always matches the
                    // i-th inner list.
                    i++;
                }
            }
            else
            {
                // With the key absent, target keeps the caller's original jagged array, and only
                // this line is added to the builder.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension form of the UserRankBase field copier. The helper is ignored and the call goes
        /// straight to the static _Core.
        /// </summary>
        private static void ParseStruct_UserRankBase_Core(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref UserRankBase target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_UserRankBase_Core(obj_dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Copies the integer keys "lv", "acc_exp" and "next_need_exp" into the matching fields.
        /// dictionary must be the UserRankBase object itself, not its parent. The single, array and
        /// jagged parsers each locate that object and pass it in here.
        /// </summary>
        private static void ParseStruct_UserRankBase_Core(Dictionary<string, object> dictionary, ref UserRankBase target, ref StringBuilder stringBuilder)
        {
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "lv", ref target.lv, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "acc_exp", ref target.acc_exp, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "next_need_exp", ref target.next_need_exp, ref stringBuilder);
        }

        /// <summary>
        /// Forwards to the static single-object parser. The helper argument plays no part in the
        /// result.
        /// </summary>
        public static void ParseStruct_UserRankBase(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref UserRankBase target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_UserRankBase(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Reads the object dictionary stored under stName into target. When the key exists, target
        /// is first replaced with a new UserRankBase, so no fields from the caller's earlier value
        /// survive. When it is absent, target is left as passed in and a "convert error
        /// &lt;stName&gt;" line is appended.
        /// </summary>
        public static void ParseStruct_UserRankBase(Dictionary<string, object> dictionary, string stName, ref UserRankBase target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                // target is assigned before the cast on the next line. If the value is not a
                // dictionary, the caller still ends up holding this fresh, unfilled instance.
                target = new UserRankBase();
                // The value under stName must be a Dictionary<string, object>. A list or scalar
                // here throws InvalidCastException.
                Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_UserRankBase_Core(obj_dictionary, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Forwards to the static UserRankBase array parser. The helper argument is unused.
        /// </summary>
        public static void ParseStructArray_UserRankBase(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref UserRankBase[] target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStructArray_UserRankBase(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Same flow as the FairytaleBase array parser: one new UserRankBase per list element,
        /// filled by ParseStruct_UserRankBase_Core in list order. A missing key leaves target
        /// untouched and logs "convert error &lt;stName&gt;".
        /// </summary>
        public static void ParseStructArray_UserRankBase(Dictionary<string, object> dictionary, string stName, ref UserRankBase[] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                List<object> list = (List<object>)dictionary[stName];
                target = new UserRankBase[list.Count];
                int i = 0;
                foreach (object obj in list)
                {
                    // A fresh element per slot stops "lv", "acc_exp" or "next_need_exp" from being
                    // inherited from a previous element when an element lacks them.
                    target[i] = new UserRankBase();
                    Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                    ParseStruct_UserRankBase_Core(obj_dictionary, ref target[i], ref stringBuilder);
                    i++;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Forwards to the static UserRankBase jagged parser without using the helper.
        /// </summary>
        public static void ParseStructArrayArray_UserRankBase(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref UserRankBase[][] target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStructArrayArray_UserRankBase(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Builds a jagged UserRankBase array from a list of lists. Each row is sized by its own
        /// inner list, so [[a], [b, c, d]] gives rows of length 1 and 3.
        /// </summary>
        public static void ParseStructArrayArray_UserRankBase(Dictionary<string, object> dictionary, string stName, ref UserRankBase[][] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                List<object> list = (List<object>)dictionary[stName];
                target = new UserRankBase[list.Count][];
                int i = 0;
                // Each outer element is cast to List<object> by the foreach. A non-list element
                // throws InvalidCastException partway through filling target.
                foreach (List<object> innerList in list)
                {
                    target[i] = new UserRankBase[innerList.Count];
                    int j = 0;
                    foreach (object obj in innerList)
                    {
                        target[i][j] = new UserRankBase();
                        Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                        ParseStruct_UserRankBase_Core(obj_dictionary, ref target[i][j], ref stringBuilder);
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

        /// <summary>
        /// Extension form of the CharacterExpBase field copier. It forwards without using the
        /// helper.
        /// </summary>
        private static void ParseStruct_CharacterExpBase_Core(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CharacterExpBase target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_CharacterExpBase_Core(obj_dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Fills "character_id" as an int and "acc_exp_tbl" and "exp_tbl" as int arrays from one
        /// object dictionary. The array and jagged parsers below run this once per element.
        /// </summary>
        private static void ParseStruct_CharacterExpBase_Core(Dictionary<string, object> dictionary, ref CharacterExpBase target, ref StringBuilder stringBuilder)
        {
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "character_id", ref target.character_id, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseIntArray(dictionary, "acc_exp_tbl", ref target.acc_exp_tbl, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseIntArray(dictionary, "exp_tbl", ref target.exp_tbl, ref stringBuilder);
        }

        /// <summary>
        /// Forwards to the static CharacterExpBase single-object parser. The helper is ignored.
        /// </summary>
        public static void ParseStruct_CharacterExpBase(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterExpBase target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_CharacterExpBase(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Reads the object dictionary under stName into a newly created CharacterExpBase. If
        /// stName is absent, target stays as the caller had it and "convert error &lt;stName&gt;"
        /// is appended.
        /// </summary>
        public static void ParseStruct_CharacterExpBase(Dictionary<string, object> dictionary, string stName, ref CharacterExpBase target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                // The new instance replaces target before the cast, so a bad value type still
                // leaves target as an empty CharacterExpBase.
                target = new CharacterExpBase();
                Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_CharacterExpBase_Core(obj_dictionary, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Forwards to the static CharacterExpBase array parser. The helper argument is unused.
        /// </summary>
        public static void ParseStructArray_CharacterExpBase(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterExpBase[] target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStructArray_CharacterExpBase(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Turns the list under stName into a CharacterExpBase array of equal length. Each
        /// element's two int arrays are parsed independently, so elements may carry tables of
        /// different lengths.
        /// </summary>
        public static void ParseStructArray_CharacterExpBase(Dictionary<string, object> dictionary, string stName, ref CharacterExpBase[] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                List<object> list = (List<object>)dictionary[stName];
                target = new CharacterExpBase[list.Count];
                int i = 0;
                foreach (object obj in list)
                {
                    target[i] = new CharacterExpBase();
                    Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                    ParseStruct_CharacterExpBase_Core(obj_dictionary, ref target[i], ref stringBuilder);
                    i++;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Forwards to the static CharacterExpBase jagged parser without using the helper.
        /// </summary>
        public static void ParseStructArrayArray_CharacterExpBase(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterExpBase[][] target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStructArrayArray_CharacterExpBase(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Builds a jagged CharacterExpBase array from a list of lists. An empty inner list yields
        /// a zero-length row rather than a null one.
        /// </summary>
        public static void ParseStructArrayArray_CharacterExpBase(Dictionary<string, object> dictionary, string stName, ref CharacterExpBase[][] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                List<object> list = (List<object>)dictionary[stName];
                target = new CharacterExpBase[list.Count][];
                int i = 0;
                foreach (List<object> innerList in list)
                {
                    target[i] = new CharacterExpBase[innerList.Count];
                    int j = 0;
                    foreach (object obj in innerList)
                    {
                        target[i][j] = new CharacterExpBase();
                        Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                        ParseStruct_CharacterExpBase_Core(obj_dictionary, ref target[i][j], ref stringBuilder);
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

        /// <summary>
        /// Extension form of the AwardBase field copier. It forwards straight to the static
        /// version.
        /// </summary>
        private static void ParseStruct_AwardBase_Core(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref AwardBase target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_AwardBase_Core(obj_dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Copies "id" as an int and "name" and "file_name" as strings from one object dictionary
        /// into target.
        /// </summary>
        private static void ParseStruct_AwardBase_Core(Dictionary<string, object> dictionary, ref AwardBase target, ref StringBuilder stringBuilder)
        {
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "file_name", ref target.file_name, ref stringBuilder);
        }

        /// <summary>
        /// Forwards to the static AwardBase single-object parser. The helper plays no part.
        /// </summary>
        public static void ParseStruct_AwardBase(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref AwardBase target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_AwardBase(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Reads stName as one object dictionary into a new AwardBase. On a missing key, target is
        /// not replaced and a "convert error &lt;stName&gt;" line is added.
        /// </summary>
        public static void ParseStruct_AwardBase(Dictionary<string, object> dictionary, string stName, ref AwardBase target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                target = new AwardBase();
                Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_AwardBase_Core(obj_dictionary, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Forwards to the static AwardBase array parser. The helper argument is unused.
        /// </summary>
        public static void ParseStructArray_AwardBase(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref AwardBase[] target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStructArray_AwardBase(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Produces one AwardBase per element of the list under stName, in list order. For example,
        /// two dictionaries give a two-element array with index 0 from the first.
        /// </summary>
        public static void ParseStructArray_AwardBase(Dictionary<string, object> dictionary, string stName, ref AwardBase[] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                List<object> list = (List<object>)dictionary[stName];
                target = new AwardBase[list.Count];
                int i = 0;
                foreach (object obj in list)
                {
                    target[i] = new AwardBase();
                    Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                    ParseStruct_AwardBase_Core(obj_dictionary, ref target[i], ref stringBuilder);
                    i++;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Forwards to the static AwardBase jagged parser. The helper is ignored.
        /// </summary>
        public static void ParseStructArrayArray_AwardBase(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref AwardBase[][] target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStructArrayArray_AwardBase(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Builds a jagged AwardBase array. Outer length comes from the outer list and each row's
        /// length from its inner list.
        /// </summary>
        public static void ParseStructArrayArray_AwardBase(Dictionary<string, object> dictionary, string stName, ref AwardBase[][] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                List<object> list = (List<object>)dictionary[stName];
                target = new AwardBase[list.Count][];
                int i = 0;
                foreach (List<object> innerList in list)
                {
                    target[i] = new AwardBase[innerList.Count];
                    int j = 0;
                    foreach (object obj in innerList)
                    {
                        target[i][j] = new AwardBase();
                        Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                        ParseStruct_AwardBase_Core(obj_dictionary, ref target[i][j], ref stringBuilder);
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

        /// <summary>
        /// Extension form of the RoomItemBase field copier. It forwards without using the helper.
        /// </summary>
        private static void ParseStruct_RoomItemBase_Core(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref RoomItemBase target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_RoomItemBase_Core(obj_dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Fills ten scalar fields from the item's own keys, then the nested "param_list". Because
        /// param_list is looked up in this same dictionary, each room item carries its own
        /// parameter list. An item array therefore runs the nested array parse once per item.
        /// </summary>
        private static void ParseStruct_RoomItemBase_Core(Dictionary<string, object> dictionary, ref RoomItemBase target, ref StringBuilder stringBuilder)
        {
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "kind", ref target.kind, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "x", ref target.x, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "y", ref target.y, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "desc", ref target.desc, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "not_sale_flg", ref target.not_sale_flg, ref stringBuilder);
            // The nested RoomItemParameter list is parsed last and written directly into
            // target.param_list through ref, so the item owns the resulting array.
            ParseStructArray_RoomItemParameter(dictionary, "param_list", ref target.param_list, ref stringBuilder);
        }

        /// <summary>
        /// Forwards to the static RoomItemBase single-object parser. The helper argument is unused.
        /// </summary>
        public static void ParseStruct_RoomItemBase(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref RoomItemBase target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_RoomItemBase(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Reads the object under stName into a new RoomItemBase, including its nested param_list.
        /// A missing stName leaves target unchanged and appends "convert error &lt;stName&gt;".
        /// </summary>
        public static void ParseStruct_RoomItemBase(Dictionary<string, object> dictionary, string stName, ref RoomItemBase target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                target = new RoomItemBase();
                Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_RoomItemBase_Core(obj_dictionary, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Forwards to the static RoomItemBase array parser without using the helper.
        /// </summary>
        public static void ParseStructArray_RoomItemBase(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref RoomItemBase[] target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStructArray_RoomItemBase(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Creates one RoomItemBase per list element. Each element's own "param_list" is parsed
        /// inside _Core, so the work grows with both the item count and each item's parameter
        /// count.
        /// </summary>
        public static void ParseStructArray_RoomItemBase(Dictionary<string, object> dictionary, string stName, ref RoomItemBase[] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                List<object> list = (List<object>)dictionary[stName];
                target = new RoomItemBase[list.Count];
                int i = 0;
                foreach (object obj in list)
                {
                    target[i] = new RoomItemBase();
                    Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                    ParseStruct_RoomItemBase_Core(obj_dictionary, ref target[i], ref stringBuilder);
                    i++;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Forwards to the static RoomItemBase jagged parser. The helper is not used.
        /// </summary>
        public static void ParseStructArrayArray_RoomItemBase(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref RoomItemBase[][] target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStructArrayArray_RoomItemBase(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Builds a jagged RoomItemBase array from a list of lists. Every cell runs the full _Core
        /// parse, including that item's nested param_list.
        /// </summary>
        public static void ParseStructArrayArray_RoomItemBase(Dictionary<string, object> dictionary, string stName, ref RoomItemBase[][] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                List<object> list = (List<object>)dictionary[stName];
                target = new RoomItemBase[list.Count][];
                int i = 0;
                foreach (List<object> innerList in list)
                {
                    target[i] = new RoomItemBase[innerList.Count];
                    int j = 0;
                    foreach (object obj in innerList)
                    {
                        target[i][j] = new RoomItemBase();
                        Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                        ParseStruct_RoomItemBase_Core(obj_dictionary, ref target[i][j], ref stringBuilder);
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

        /// <summary>
        /// Extension form of the CollectionEventStatus field copier. It forwards to the static
        /// version.
        /// </summary>
        private static void ParseStruct_CollectionEventStatus_Core(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CollectionEventStatus target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_CollectionEventStatus_Core(obj_dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Reads the status object's scalar ints and the "text_reword" string, then
        /// "have_collection_list" as an int array. It finishes with two nested structures: the
        /// "prize_list" array and the "my_ranking" object. All keys are looked up in this one
        /// dictionary.
        /// </summary>
        private static void ParseStruct_CollectionEventStatus_Core(Dictionary<string, object> dictionary, ref CollectionEventStatus target, ref StringBuilder stringBuilder)
        {
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "now_round", ref target.now_round, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "round_max", ref target.round_max, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "round_clear", ref target.round_clear, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "all_complete", ref target.all_complete, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "text_reword", ref target.text_reword, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "collection_max", ref target.collection_max, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseIntArray(dictionary, "have_collection_list", ref target.have_collection_list, ref stringBuilder);
            // The nested prize list is parsed from the status dictionary itself and stored in
            // target.prize_list through ref.
            ParseStructArray_PrizeData(dictionary, "prize_list", ref target.prize_list, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "ranking_enable", ref target.ranking_enable, ref stringBuilder);
            // "my_ranking" is expected to be a single object nested in the status dictionary, not
            // a list.
            ParseStruct_EventRankingData(dictionary, "my_ranking", ref target.my_ranking, ref stringBuilder);
        }

        /// <summary>
        /// Forwards to the static CollectionEventStatus single-object parser. The helper is
        /// ignored.
        /// </summary>
        public static void ParseStruct_CollectionEventStatus(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventStatus target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_CollectionEventStatus(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Reads stName as one status object into a new CollectionEventStatus, or logs "convert
        /// error &lt;stName&gt;" and leaves target as it was. ParseStruct_CollectionEventInfo_Core
        /// calls this with stName "status".
        /// </summary>
        public static void ParseStruct_CollectionEventStatus(Dictionary<string, object> dictionary, string stName, ref CollectionEventStatus target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                // Replacing target first means a status that was parsed earlier into the same
                // field is discarded, not merged.
                target = new CollectionEventStatus();
                Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_CollectionEventStatus_Core(obj_dictionary, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Forwards to the static CollectionEventStatus array parser. The helper argument is
        /// unused.
        /// </summary>
        public static void ParseStructArray_CollectionEventStatus(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventStatus[] target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStructArray_CollectionEventStatus(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Creates one CollectionEventStatus per list element. Each runs the full _Core parse,
        /// including its own nested prize list and ranking object.
        /// </summary>
        public static void ParseStructArray_CollectionEventStatus(Dictionary<string, object> dictionary, string stName, ref CollectionEventStatus[] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                List<object> list = (List<object>)dictionary[stName];
                target = new CollectionEventStatus[list.Count];
                int i = 0;
                foreach (object obj in list)
                {
                    target[i] = new CollectionEventStatus();
                    Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                    ParseStruct_CollectionEventStatus_Core(obj_dictionary, ref target[i], ref stringBuilder);
                    i++;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Forwards to the static CollectionEventStatus jagged parser without using the helper.
        /// </summary>
        public static void ParseStructArrayArray_CollectionEventStatus(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventStatus[][] target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStructArrayArray_CollectionEventStatus(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Builds a jagged CollectionEventStatus array. Each row is sized from its own inner list.
        /// </summary>
        public static void ParseStructArrayArray_CollectionEventStatus(Dictionary<string, object> dictionary, string stName, ref CollectionEventStatus[][] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                List<object> list = (List<object>)dictionary[stName];
                target = new CollectionEventStatus[list.Count][];
                int i = 0;
                foreach (List<object> innerList in list)
                {
                    target[i] = new CollectionEventStatus[innerList.Count];
                    int j = 0;
                    foreach (object obj in innerList)
                    {
                        target[i][j] = new CollectionEventStatus();
                        Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                        ParseStruct_CollectionEventStatus_Core(obj_dictionary, ref target[i][j], ref stringBuilder);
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

        /// <summary>
        /// Extension form of the CollectionEventInfo field copier. It forwards without using the
        /// helper.
        /// </summary>
        private static void ParseStruct_CollectionEventInfo_Core(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CollectionEventInfo target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_CollectionEventInfo_Core(obj_dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Reads "is_enable" as an int, then two nested objects from the same dictionary: "status"
        /// through the parser above and "event_base". This call nests two levels deep, because
        /// CollectionEventStatus in turn parses its prize list and ranking object.
        /// </summary>
        private static void ParseStruct_CollectionEventInfo_Core(Dictionary<string, object> dictionary, ref CollectionEventInfo target, ref StringBuilder stringBuilder)
        {
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "is_enable", ref target.is_enable, ref stringBuilder);
            // If "status" is missing, ParseStruct_CollectionEventStatus appends "convert error
            // status". target.status then keeps the value it had in the freshly created
            // CollectionEventInfo.
            ParseStruct_CollectionEventStatus(dictionary, "status", ref target.status, ref stringBuilder);
            ParseStruct_EventBase(dictionary, "event_base", ref target.event_base, ref stringBuilder);
        }

        /// <summary>
        /// Forwards to the static CollectionEventInfo single-object parser. The helper is ignored.
        /// </summary>
        public static void ParseStruct_CollectionEventInfo(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventInfo target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_CollectionEventInfo(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Reads the object under stName into a new CollectionEventInfo. Failures in its nested
        /// "status" are logged to the same stringBuilder, so one builder may end up holding several
        /// lines from a single call.
        /// </summary>
        public static void ParseStruct_CollectionEventInfo(Dictionary<string, object> dictionary, string stName, ref CollectionEventInfo target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                target = new CollectionEventInfo();
                Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_CollectionEventInfo_Core(obj_dictionary, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Forwards to the static CollectionEventInfo array parser. The helper argument is unused.
        /// </summary>
        public static void ParseStructArray_CollectionEventInfo(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventInfo[] target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStructArray_CollectionEventInfo(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Creates one CollectionEventInfo per list element, each with its own nested status and
        /// event_base. A missing stName leaves target untouched and logs one line.
        /// </summary>
        public static void ParseStructArray_CollectionEventInfo(Dictionary<string, object> dictionary, string stName, ref CollectionEventInfo[] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                List<object> list = (List<object>)dictionary[stName];
                target = new CollectionEventInfo[list.Count];
                int i = 0;
                foreach (object obj in list)
                {
                    target[i] = new CollectionEventInfo();
                    Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                    ParseStruct_CollectionEventInfo_Core(obj_dictionary, ref target[i], ref stringBuilder);
                    i++;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Forwards to the static CollectionEventInfo jagged parser without using the helper.
        /// </summary>
        public static void ParseStructArrayArray_CollectionEventInfo(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventInfo[][] target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStructArrayArray_CollectionEventInfo(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Builds a jagged CollectionEventInfo array from a list of lists. Each cell runs the
        /// nested status and event_base parses.
        /// </summary>
        public static void ParseStructArrayArray_CollectionEventInfo(Dictionary<string, object> dictionary, string stName, ref CollectionEventInfo[][] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                List<object> list = (List<object>)dictionary[stName];
                target = new CollectionEventInfo[list.Count][];
                int i = 0;
                foreach (List<object> innerList in list)
                {
                    target[i] = new CollectionEventInfo[innerList.Count];
                    int j = 0;
                    foreach (object obj in innerList)
                    {
                        target[i][j] = new CollectionEventInfo();
                        Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)obj;
                        ParseStruct_CollectionEventInfo_Core(obj_dictionary, ref target[i][j], ref stringBuilder);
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

        /// <summary>
        /// Extension form of the CollectionEventDropRate field copier. It forwards straight to the
        /// static version.
        /// </summary>
        private static void ParseStruct_CollectionEventDropRate_Core(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CollectionEventDropRate target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_CollectionEventDropRate_Core(obj_dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Copies the three integer keys "is_enable", "drop_rate" and "drop_max" from one object
        /// dictionary into target.
        /// </summary>
        private static void ParseStruct_CollectionEventDropRate_Core(Dictionary<string, object> dictionary, ref CollectionEventDropRate target, ref StringBuilder stringBuilder)
        {
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "is_enable", ref target.is_enable, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "drop_rate", ref target.drop_rate, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "drop_max", ref target.drop_max, ref stringBuilder);
        }

        /// <summary>
        /// Forwards to the static CollectionEventDropRate single-object parser. The helper argument
        /// plays no part.
        /// </summary>
        public static void ParseStruct_CollectionEventDropRate(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CollectionEventDropRate target, ref StringBuilder stringBuilder)
        {
            Dictionary<string, object> obj_dictionary = dictionary;
            ParseStruct_CollectionEventDropRate(obj_dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Reads the object dictionary under stName into a new CollectionEventDropRate. When stName
        /// is absent, target is not replaced and one "convert error &lt;stName&gt;" line is
        /// appended.
        /// </summary>
        public static void ParseStruct_CollectionEventDropRate(Dictionary<string, object> dictionary, string stName, ref CollectionEventDropRate target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName) == true)
            {
                // Assigned before the cast on the next line, so a non-dictionary value still
                // leaves target as a fresh, unfilled instance when the exception propagates.
                target = new CollectionEventDropRate();
                Dictionary<string, object> obj_dictionary = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_CollectionEventDropRate_Core(obj_dictionary, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
    }
}
