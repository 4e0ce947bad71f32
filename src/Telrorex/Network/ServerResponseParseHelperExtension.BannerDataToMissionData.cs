using System;
using Ionic.Zlib;


namespace Telrorex.Network
{
    public static partial class ServerResponseParseHelperExtension
    {
        //-----------------------------------------------------------------------------------
        /// <summary> BannerData構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_BannerData(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref BannerData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Reads a list of lists of BannerData into a jagged array. If the key is absent,
            // target is left exactly as the caller passed it and one "convert error" line is
            // appended. Nothing is thrown in that case, so the caller has to check stringBuilder
            // to notice the miss.
            if (dictionary.ContainsKey(stName))
            {
                // The value under stName must really be a List<object>. Any other runtime type
                // makes this cast throw InvalidCastException instead of logging a line.
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                // The outer array is assigned to target before any element is parsed. If a later
                // cast throws, the caller's reference already points at this new array, with the
                // unfilled slots left at their default.
                target = new BannerData[targetList.Count][];
                int targetListLoopCount = 0;
                // The typed foreach variable casts each outer element to List<object>. An element
                // that is not a list throws here rather than being skipped.
                foreach (System.Collections.Generic.List<System.Object> targetListLoopList in targetList)
                {
                    // Each row takes the length of its own inner list, so rows can differ. For
                    // example, [[a,b],[c]] gives target[0].Length 2 and target[1].Length 1, and an
                    // empty inner list gives a zero-length row.
                    target[targetListLoopCount] = new BannerData[targetListLoopList.Count];
                    int structArrayLoopCount = 0;
                    foreach (System.Object structArray in targetListLoopList)
                    {
                        // Core is handed a freshly created instance, so a key missing from this
                        // element leaves that field at the new instance's value. It never keeps a
                        // value from an earlier parse.
                        target[targetListLoopCount][structArrayLoopCount] = new BannerData();
                        // A null element passes this cast as null and is passed on to Core
                        // unchanged. Any non-dictionary element throws InvalidCastException.
                        System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                        ParseStruct_BannerData_Core(structDictionary, ref target[targetListLoopCount][structArrayLoopCount], ref stringBuilder);
                        structArrayLoopCount++;
                    }
                    targetListLoopCount++;
                }
            }
            else
            {
                // Only the leaf key name is logged, not the path to it. A miss inside the third
                // row therefore reads the same as a miss in the first.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        //-----------------------------------------------------------------------------------
        /// <summary> HomeInformation構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_HomeInformation_Core(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref HomeInformation target, ref System.Text.StringBuilder stringBuilder)
        {
            // The argument list has no helper, so this call binds to the static overload below and
            // does not recurse. The helper argument is never used.
            ParseStruct_HomeInformation_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary> HomeInformation構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_HomeInformation_Core(System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref HomeInformation target, ref System.Text.StringBuilder stringBuilder)
        {

            // Each key is looked up on its own. A missing disp_uid does not stop
            // disp_uid_info_list from being read, and each miss adds its own log line.
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "disp_uid", ref target.disp_uid, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "disp_uid_info_list", ref target.disp_uid_info_list, ref stringBuilder);

        }

        /// <summary> HomeInformation構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_HomeInformation(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref HomeInformation target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload, so helper.ParseStruct_HomeInformation(...) and the
            // static call behave identically.
            ParseStruct_HomeInformation(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> HomeInformation構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_HomeInformation(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref HomeInformation target, ref System.Text.StringBuilder stringBuilder)
        {
            // When stName is absent, target keeps whatever value the caller passed in, not a fresh
            // HomeInformation.
            if (dictionary.ContainsKey(stName))
            {
                // Replacing target first means fields whose keys are missing from the nested
                // dictionary end up with the new instance's values, not with leftovers.
                target = new HomeInformation();
                // The nested value must be a Dictionary<string, object>. Another type throws, and
                // a null value reaches Core as null.
                System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)dictionary[stName];
                ParseStruct_HomeInformation_Core(structDictionary, ref target, ref stringBuilder);

            }
            else
            {
                // One line per missing top-level key. Fields inside the struct log their own
                // misses from Core under their own names.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> HomeInformation構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_HomeInformation(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref HomeInformation[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload. helper is ignored.
            ParseStructArray_HomeInformation(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> HomeInformation構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_HomeInformation(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref HomeInformation[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A missing key leaves target untouched. It is neither replaced with null nor with an
            // empty array.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                // An empty list yields a zero-length array, not null, and logs nothing.
                target = new HomeInformation[targetList.Count];
                int structArrayLoopCount = 0;
                foreach (System.Object structArray in targetList)
                {
                    // Every slot gets a new instance before Core fills it, so Core always writes
                    // into a fresh value.
                    target[structArrayLoopCount] = new HomeInformation();
                    System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                    // The counter advances together with foreach. Because the array was sized from
                    // targetList.Count, the index stays below the array length for the whole loop.
                    ParseStruct_HomeInformation_Core(structDictionary, ref target[structArrayLoopCount], ref stringBuilder);
                    structArrayLoopCount++;
                }
            }
            else
            {
                // Logged only when the list key itself is absent. Misses inside elements are
                // logged by Core, once per element, so three elements missing disp_uid produce
                // three identical lines.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> HomeInformation構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_HomeInformation(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref HomeInformation[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload. helper is ignored.
            ParseStructArrayArray_HomeInformation(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> HomeInformation構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_HomeInformation(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref HomeInformation[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Same contract as the BannerData version: an absent key keeps the caller's target and
            // logs one line.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                // target is replaced before the rows are built, so a throw partway through leaves
                // a partly filled jagged array in the caller's variable.
                target = new HomeInformation[targetList.Count][];
                int targetListLoopCount = 0;
                // Each outer element must itself be a List<object>, or the foreach cast throws.
                foreach (System.Collections.Generic.List<System.Object> targetListLoopList in targetList)
                {
                    target[targetListLoopCount] = new HomeInformation[targetListLoopList.Count];
                    int structArrayLoopCount = 0;
                    foreach (System.Object structArray in targetListLoopList)
                    {
                        // A fresh instance is created per cell before parsing, as in the
                        // single-level array.
                        target[targetListLoopCount][structArrayLoopCount] = new HomeInformation();
                        System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                        ParseStruct_HomeInformation_Core(structDictionary, ref target[targetListLoopCount][structArrayLoopCount], ref stringBuilder);
                        structArrayLoopCount++;
                    }
                    targetListLoopCount++;
                }
            }
            else
            {
                // Only stName appears in the message.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        //-----------------------------------------------------------------------------------
        /// <summary> RewardData構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_RewardData_Core(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref RewardData target, ref System.Text.StringBuilder stringBuilder)
        {
            // Binds to the static overload, not to itself. helper is unused.
            ParseStruct_RewardData_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary> RewardData構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_RewardData_Core(System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref RewardData target, ref System.Text.StringBuilder stringBuilder)
        {

            // The nested prize is read with the same stName-based contract. A miss there is logged
            // under the name "prize" only, so it cannot be told apart from a miss in BonusItem's
            // prize.
            ParseStruct_PrizeData(dictionary, "prize", ref target.prize, ref stringBuilder);

        }

        /// <summary> RewardData構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_RewardData(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref RewardData target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStruct_RewardData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> RewardData構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_RewardData(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref RewardData target, ref System.Text.StringBuilder stringBuilder)
        {
            // target is only replaced when the key exists.
            if (dictionary.ContainsKey(stName))
            {
                // A fresh RewardData is created so that a missing "prize" leaves prize at the new
                // instance's value.
                target = new RewardData();
                System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)dictionary[stName];
                ParseStruct_RewardData_Core(structDictionary, ref target, ref stringBuilder);

            }
            else
            {
                // One line naming stName.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> RewardData構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_RewardData(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref RewardData[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStructArray_RewardData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> RewardData構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_RewardData(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref RewardData[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A missing key keeps the caller's array, and an empty list produces a zero-length
            // array.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                // Sized from the list count, so the counter below never runs past the end.
                target = new RewardData[targetList.Count];
                int structArrayLoopCount = 0;
                foreach (System.Object structArray in targetList)
                {
                    target[structArrayLoopCount] = new RewardData();
                    System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                    // Each element's prize is parsed separately. One element lacking prize logs a
                    // line and the loop carries on with the next element.
                    ParseStruct_RewardData_Core(structDictionary, ref target[structArrayLoopCount], ref stringBuilder);
                    structArrayLoopCount++;
                }
            }
            else
            {
                // Only the array's own key is named.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> RewardData構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_RewardData(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref RewardData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStructArrayArray_RewardData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> RewardData構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_RewardData(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref RewardData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Jagged result: row lengths follow each inner list, for example [[r1],[r2,r3]] gives
            // rows of 1 and 2.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                // Assigned before the loop, so a throw on a later row leaves earlier rows filled
                // and later ones null.
                target = new RewardData[targetList.Count][];
                int targetListLoopCount = 0;
                // Each outer element is cast to List<object>, and a non-list element throws.
                foreach (System.Collections.Generic.List<System.Object> targetListLoopList in targetList)
                {
                    target[targetListLoopCount] = new RewardData[targetListLoopList.Count];
                    int structArrayLoopCount = 0;
                    foreach (System.Object structArray in targetListLoopList)
                    {
                        target[targetListLoopCount][structArrayLoopCount] = new RewardData();
                        System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                        ParseStruct_RewardData_Core(structDictionary, ref target[targetListLoopCount][structArrayLoopCount], ref stringBuilder);
                        structArrayLoopCount++;
                    }
                    targetListLoopCount++;
                }
            }
            else
            {
                // One line naming stName.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        //-----------------------------------------------------------------------------------
        /// <summary> BonusItem構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_BonusItem_Core(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref BonusItem target, ref System.Text.StringBuilder stringBuilder)
        {
            // Binds to the static overload, not to itself.
            ParseStruct_BonusItem_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary> BonusItem構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_BonusItem_Core(System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref BonusItem target, ref System.Text.StringBuilder stringBuilder)
        {

            // prize and is_mark are read independently, so their order only changes the order of
            // any log lines.
            ParseStruct_PrizeData(dictionary, "prize", ref target.prize, ref stringBuilder);
            // is_mark is read with ParseInt, so the value is stored as an integer field, not as a
            // bool.
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "is_mark", ref target.is_mark, ref stringBuilder);

        }

        /// <summary> BonusItem構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_BonusItem(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref BonusItem target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStruct_BonusItem(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> BonusItem構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_BonusItem(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref BonusItem target, ref System.Text.StringBuilder stringBuilder)
        {
            // target is untouched when the key is absent.
            if (dictionary.ContainsKey(stName))
            {
                // A fresh instance keeps fields from a previous BonusItem out of the result.
                target = new BonusItem();
                System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)dictionary[stName];
                ParseStruct_BonusItem_Core(structDictionary, ref target, ref stringBuilder);

            }
            else
            {
                // One line naming stName.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> BonusItem構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_BonusItem(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref BonusItem[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStructArray_BonusItem(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> BonusItem構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_BonusItem(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref BonusItem[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A missing key keeps the caller's array, and an empty list yields zero length.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                target = new BonusItem[targetList.Count];
                int structArrayLoopCount = 0;
                foreach (System.Object structArray in targetList)
                {
                    target[structArrayLoopCount] = new BonusItem();
                    System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                    // Each element is parsed independently, and misses inside it are logged as
                    // "prize" or "is_mark" without an index.
                    ParseStruct_BonusItem_Core(structDictionary, ref target[structArrayLoopCount], ref stringBuilder);
                    structArrayLoopCount++;
                }
            }
            else
            {
                // Only the array's own key is named.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> BonusItem構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_BonusItem(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref BonusItem[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStructArrayArray_BonusItem(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> BonusItem構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_BonusItem(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref BonusItem[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Same jagged contract as the other array-of-array parsers.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                // Replaced before the rows are built, so a partial array stays visible if a row
                // throws.
                target = new BonusItem[targetList.Count][];
                int targetListLoopCount = 0;
                foreach (System.Collections.Generic.List<System.Object> targetListLoopList in targetList)
                {
                    target[targetListLoopCount] = new BonusItem[targetListLoopList.Count];
                    int structArrayLoopCount = 0;
                    foreach (System.Object structArray in targetListLoopList)
                    {
                        target[targetListLoopCount][structArrayLoopCount] = new BonusItem();
                        System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                        ParseStruct_BonusItem_Core(structDictionary, ref target[targetListLoopCount][structArrayLoopCount], ref stringBuilder);
                        structArrayLoopCount++;
                    }
                    targetListLoopCount++;
                }
            }
            else
            {
                // One line naming stName.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        //-----------------------------------------------------------------------------------
        /// <summary> LoginBonus構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_LoginBonus_Core(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref LoginBonus target, ref System.Text.StringBuilder stringBuilder)
        {
            // Binds to the static overload, not to itself.
            ParseStruct_LoginBonus_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary> LoginBonus構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_LoginBonus_Core(System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref LoginBonus target, ref System.Text.StringBuilder stringBuilder)
        {

            // Five independent reads. A miss in any one logs under its own key and does not stop
            // the rest.
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "month", ref target.month, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "login_num", ref target.login_num, ref stringBuilder);
            // reward goes through the array parser, so a missing "reward" leaves the field as the
            // fresh LoginBonus had it, and an empty list gives a zero-length array. Misses inside
            // each RewardData are logged as "prize".
            ParseStructArray_RewardData(dictionary, "reward", ref target.reward, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "message", ref target.message, ref stringBuilder);
            // item_list follows the same rules as reward, with the BonusItem parser filling each
            // element.
            ParseStructArray_BonusItem(dictionary, "item_list", ref target.item_list, ref stringBuilder);

        }

        /// <summary> LoginBonus構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_LoginBonus(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref LoginBonus target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStruct_LoginBonus(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> LoginBonus構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_LoginBonus(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref LoginBonus target, ref System.Text.StringBuilder stringBuilder)
        {
            // target is untouched when the key is absent.
            if (dictionary.ContainsKey(stName))
            {
                // Created fresh so that reward and item_list never carry arrays over from an
                // earlier LoginBonus.
                target = new LoginBonus();
                System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)dictionary[stName];
                ParseStruct_LoginBonus_Core(structDictionary, ref target, ref stringBuilder);

            }
            else
            {
                // One line naming stName.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> LoginBonus構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_LoginBonus(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref LoginBonus[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStructArray_LoginBonus(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> LoginBonus構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_LoginBonus(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref LoginBonus[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A missing key keeps the caller's array.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                target = new LoginBonus[targetList.Count];
                int structArrayLoopCount = 0;
                foreach (System.Object structArray in targetList)
                {
                    target[structArrayLoopCount] = new LoginBonus();
                    System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                    // Each LoginBonus parses its own nested reward and item_list arrays, so one
                    // element can append several log lines.
                    ParseStruct_LoginBonus_Core(structDictionary, ref target[structArrayLoopCount], ref stringBuilder);
                    structArrayLoopCount++;
                }
            }
            else
            {
                // Only the outer key is named.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> LoginBonus構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_LoginBonus(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref LoginBonus[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStructArrayArray_LoginBonus(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> LoginBonus構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_LoginBonus(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref LoginBonus[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Jagged: each row follows its own inner list length.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                // Assigned before the loop, so it is visible to the caller even if a later row
                // throws.
                target = new LoginBonus[targetList.Count][];
                int targetListLoopCount = 0;
                foreach (System.Collections.Generic.List<System.Object> targetListLoopList in targetList)
                {
                    target[targetListLoopCount] = new LoginBonus[targetListLoopList.Count];
                    int structArrayLoopCount = 0;
                    foreach (System.Object structArray in targetListLoopList)
                    {
                        target[targetListLoopCount][structArrayLoopCount] = new LoginBonus();
                        System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                        ParseStruct_LoginBonus_Core(structDictionary, ref target[targetListLoopCount][structArrayLoopCount], ref stringBuilder);
                        structArrayLoopCount++;
                    }
                    targetListLoopCount++;
                }
            }
            else
            {
                // One line naming stName.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        //-----------------------------------------------------------------------------------
        /// <summary> UserAgreement構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_UserAgreement_Core(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref UserAgreement target, ref System.Text.StringBuilder stringBuilder)
        {
            // Binds to the static overload, not to itself.
            ParseStruct_UserAgreement_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary> UserAgreement構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_UserAgreement_Core(System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref UserAgreement target, ref System.Text.StringBuilder stringBuilder)
        {

            // title and text are read independently, and each miss logs its own line.
            Framework.ServerResponseParseHelper.ParseString(dictionary, "title", ref target.title, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "text", ref target.text, ref stringBuilder);

        }

        /// <summary> UserAgreement構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_UserAgreement(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref UserAgreement target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStruct_UserAgreement(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> UserAgreement構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_UserAgreement(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref UserAgreement target, ref System.Text.StringBuilder stringBuilder)
        {
            // target is untouched when the key is absent.
            if (dictionary.ContainsKey(stName))
            {
                // A fresh instance means a missing text cannot keep an earlier agreement's text.
                target = new UserAgreement();
                System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)dictionary[stName];
                ParseStruct_UserAgreement_Core(structDictionary, ref target, ref stringBuilder);

            }
            else
            {
                // One line naming stName.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> UserAgreement構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_UserAgreement(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref UserAgreement[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStructArray_UserAgreement(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> UserAgreement構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_UserAgreement(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref UserAgreement[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A missing key keeps the caller's array, and an empty list gives zero length.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                target = new UserAgreement[targetList.Count];
                int structArrayLoopCount = 0;
                foreach (System.Object structArray in targetList)
                {
                    target[structArrayLoopCount] = new UserAgreement();
                    System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                    ParseStruct_UserAgreement_Core(structDictionary, ref target[structArrayLoopCount], ref stringBuilder);
                    structArrayLoopCount++;
                }
            }
            else
            {
                // Only the array's own key is named.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> UserAgreement構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_UserAgreement(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref UserAgreement[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStructArrayArray_UserAgreement(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> UserAgreement構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_UserAgreement(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref UserAgreement[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Same jagged contract as the other array-of-array parsers.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                target = new UserAgreement[targetList.Count][];
                int targetListLoopCount = 0;
                foreach (System.Collections.Generic.List<System.Object> targetListLoopList in targetList)
                {
                    target[targetListLoopCount] = new UserAgreement[targetListLoopList.Count];
                    int structArrayLoopCount = 0;
                    foreach (System.Object structArray in targetListLoopList)
                    {
                        target[targetListLoopCount][structArrayLoopCount] = new UserAgreement();
                        System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                        ParseStruct_UserAgreement_Core(structDictionary, ref target[targetListLoopCount][structArrayLoopCount], ref stringBuilder);
                        structArrayLoopCount++;
                    }
                    targetListLoopCount++;
                }
            }
            else
            {
                // One line naming stName.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        //-----------------------------------------------------------------------------------
        /// <summary> URLs構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_URLs_Core(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref URLs target, ref System.Text.StringBuilder stringBuilder)
        {
            // Binds to the static overload, not to itself.
            ParseStruct_URLs_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary> URLs構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_URLs_Core(System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref URLs target, ref System.Text.StringBuilder stringBuilder)
        {

            // Twelve independent string reads. A dictionary missing all of them still returns
            // normally, after appending twelve "convert error" lines.
            Framework.ServerResponseParseHelper.ParseString(dictionary, "asset_bundle_url", ref target.asset_bundle_url, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "asset_bundle_ver", ref target.asset_bundle_ver, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "base_url", ref target.base_url, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "banner_url", ref target.banner_url, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "help", ref target.help, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "info", ref target.info, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "event_info", ref target.event_info, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "credit", ref target.credit, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "contact", ref target.contact, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "notice", ref target.notice, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "help_friend", ref target.help_friend, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "help_hiroba", ref target.help_hiroba, ref stringBuilder);

        }

        /// <summary> URLs構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_URLs(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref URLs target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStruct_URLs(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> URLs構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_URLs(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref URLs target, ref System.Text.StringBuilder stringBuilder)
        {
            // target is untouched when the key is absent.
            if (dictionary.ContainsKey(stName))
            {
                // Created fresh, so any of the twelve strings missing from this response keeps the
                // new instance's value instead of one from before.
                target = new URLs();
                System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)dictionary[stName];
                ParseStruct_URLs_Core(structDictionary, ref target, ref stringBuilder);

            }
            else
            {
                // One line naming stName.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> URLs構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_URLs(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref URLs[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStructArray_URLs(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> URLs構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_URLs(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref URLs[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A missing key keeps the caller's array, and an empty list gives zero length.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                target = new URLs[targetList.Count];
                int structArrayLoopCount = 0;
                foreach (System.Object structArray in targetList)
                {
                    target[structArrayLoopCount] = new URLs();
                    System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                    ParseStruct_URLs_Core(structDictionary, ref target[structArrayLoopCount], ref stringBuilder);
                    structArrayLoopCount++;
                }
            }
            else
            {
                // Only the array's own key is named.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> URLs構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_URLs(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref URLs[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStructArrayArray_URLs(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> URLs構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_URLs(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref URLs[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Same jagged contract as the other array-of-array parsers.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                target = new URLs[targetList.Count][];
                int targetListLoopCount = 0;
                foreach (System.Collections.Generic.List<System.Object> targetListLoopList in targetList)
                {
                    target[targetListLoopCount] = new URLs[targetListLoopList.Count];
                    int structArrayLoopCount = 0;
                    foreach (System.Object structArray in targetListLoopList)
                    {
                        target[targetListLoopCount][structArrayLoopCount] = new URLs();
                        System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                        ParseStruct_URLs_Core(structDictionary, ref target[targetListLoopCount][structArrayLoopCount], ref stringBuilder);
                        structArrayLoopCount++;
                    }
                    targetListLoopCount++;
                }
            }
            else
            {
                // One line naming stName.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        //-----------------------------------------------------------------------------------
        /// <summary> UrlData構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_UrlData_Core(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref UrlData target, ref System.Text.StringBuilder stringBuilder)
        {
            // Binds to the static overload, not to itself.
            ParseStruct_UrlData_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary> UrlData構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_UrlData_Core(System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref UrlData target, ref System.Text.StringBuilder stringBuilder)
        {

            // name and url are read independently, and each miss logs its own line.
            Framework.ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "url", ref target.url, ref stringBuilder);

        }

        /// <summary> UrlData構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_UrlData(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref UrlData target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStruct_UrlData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> UrlData構造体を辞書から取得
        /// 可変要素が無い場合はこれを呼び出す </summary>
        public static void ParseStruct_UrlData(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref UrlData target, ref System.Text.StringBuilder stringBuilder)
        {
            // target is untouched when the key is absent.
            if (dictionary.ContainsKey(stName))
            {
                // Created fresh so that missing keys do not keep stale values.
                target = new UrlData();
                System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)dictionary[stName];
                ParseStruct_UrlData_Core(structDictionary, ref target, ref stringBuilder);

            }
            else
            {
                // One line naming stName.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> UrlData構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_UrlData(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref UrlData[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStructArray_UrlData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> UrlData構造体の配列を辞書から取得 </summary>
        public static void ParseStructArray_UrlData(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref UrlData[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A missing key keeps the caller's array, and an empty list gives zero length.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                target = new UrlData[targetList.Count];
                int structArrayLoopCount = 0;
                foreach (System.Object structArray in targetList)
                {
                    target[structArrayLoopCount] = new UrlData();
                    System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                    // Misses inside an element are logged as "name" or "url" with no index, so
                    // duplicates across elements look identical.
                    ParseStruct_UrlData_Core(structDictionary, ref target[structArrayLoopCount], ref stringBuilder);
                    structArrayLoopCount++;
                }
            }
            else
            {
                // Only the array's own key is named.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary> UrlData構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_UrlData(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref UrlData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Forwards to the static overload.
            ParseStructArrayArray_UrlData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary> UrlData構造体の配列の配列を辞書から取得 </summary>
        public static void ParseStructArrayArray_UrlData(System.Collections.Generic.Dictionary<string, System.Object> dictionary, string stName, ref UrlData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Same jagged contract as the other array-of-array parsers.
            if (dictionary.ContainsKey(stName))
            {
                System.Collections.Generic.List<System.Object> targetList = (System.Collections.Generic.List<System.Object>)dictionary[stName];
                target = new UrlData[targetList.Count][];
                int targetListLoopCount = 0;
                foreach (System.Collections.Generic.List<System.Object> targetListLoopList in targetList)
                {
                    target[targetListLoopCount] = new UrlData[targetListLoopList.Count];
                    int structArrayLoopCount = 0;
                    foreach (System.Object structArray in targetListLoopList)
                    {
                        target[targetListLoopCount][structArrayLoopCount] = new UrlData();
                        System.Collections.Generic.Dictionary<string, System.Object> structDictionary = (System.Collections.Generic.Dictionary<string, System.Object>)structArray;
                        ParseStruct_UrlData_Core(structDictionary, ref target[targetListLoopCount][structArrayLoopCount], ref stringBuilder);
                        structArrayLoopCount++;
                    }
                    targetListLoopCount++;
                }
            }
            else
            {
                // One line naming stName.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        //-----------------------------------------------------------------------------------
        /// <summary> MissionData構造体の中身を再帰的に構築し、辞書から取得
        /// 全てのフィールド取得 </summary>
        private static void ParseStruct_MissionData_Core(this Framework.ServerResponseParseHelper helper, System.Collections.Generic.Dictionary<string, System.Object> dictionary, ref MissionData target, ref System.Text.StringBuilder stringBuilder)
        {
            // helper is not passed on, so this binds to the overload that takes only the
            // dictionary and does not call itself.
            ParseStruct_MissionData_Core(dictionary, ref target, ref stringBuilder);
        }
    }
}
