/*
 * Converts server response data that is already decoded into nested Dictionary<String, Object> and
 * List<Object> values into typed room item, prize, save slot and bonus records. For most types
 * there is a private _Core method that copies named fields out of one dictionary. There are also
 * public single, array and jagged-array methods that look up a key, cast its value, allocate the
 * target and run the _Core method on each element. One StringBuilder is passed by ref through
 * every nested call, so it collects the conversion errors of a whole response. Each method has an
 * extension overload on ServerResponseParseHelper that ignores the helper and forwards to the
 * static overload, so calls work through an instance or directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Telrorex.Network;
using Framework;

namespace Telrorex.Network
{
    public static partial class ServerResponseParseHelperExtension
    {
        /// <summary>
        /// Extension form: the helper argument is not used, and the other arguments go unchanged to
        /// the static overload below.
        /// </summary>
        public static void ParseStructArrayArray_RoomItemGet(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemGet[][] target, ref StringBuilder stringBuilder){ ParseStructArrayArray_RoomItemGet(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Fills a jagged array from a list of lists of dictionaries. For example, a value shaped
        /// [[a, b], [c]] gives an outer array of length 2, where target[0] has 2 elements and
        /// target[1] has 1. If the key is absent, only an error line is logged and target keeps
        /// whatever it held before.
        /// </summary>
        public static void ParseStructArrayArray_RoomItemGet(Dictionary<String, Object> dictionary, String stName, ref RoomItemGet[][] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            // The cast throws InvalidCastException if the value stored under the key is not a
            // List<Object>, and nothing is logged in that case.
            List<Object> values = (List<Object>)dictionary[stName];
            // The caller's target is replaced here, before any row is filled. An exception later
            // in the loop therefore leaves the caller holding a partly filled array.
            target = new RoomItemGet[values.Count][];
            Int32 loop_0 = 0;
            // The foreach casts each element to List<Object>. A non-list element throws, and a
            // null element fails on value_0.Count in the next line.
            foreach(List<Object> value_0 in values){
                // Each row is sized from its own list, so rows can differ in length, and an empty
                // inner list gives a zero-length row.
                target[loop_0] = new RoomItemGet[value_0.Count];
                // foreach gives no index, so loop_1 restarts at 0 for every row while loop_0
                // counts rows across the outer loop.
                Int32 loop_1 = 0;
                foreach(Object value_1 in value_0){
                    // Each slot gets a new instance before the _Core call, so the fields that the
                    // parser fills start from the type's defaults and not from an earlier
                    // response.
                    target[loop_0][loop_1] = new RoomItemGet();
                    Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_1;
                    // Passing the array element by ref lets the _Core method write straight into
                    // the slot, whether RoomItemGet is a struct or a class.
                    ParseStruct_RoomItemGet_Core(_dictionary, ref target[loop_0][loop_1], ref stringBuilder);
                    ++loop_1;
                }
                ++loop_0;
            }
        }else{
            // The logged line holds only the key name, with no path to it. A key missing deep in a
            // nested structure shows up as just that inner key.
            stringBuilder.AppendLine("convert error " + stName);
        };}
        /// <summary>
        /// Private extension form of the core parser; it forwards to the static version and adds
        /// nothing of its own.
        /// </summary>
        private static void ParseStruct_PrizeData_Core(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, ref PrizeData target, ref StringBuilder stringBuilder){ ParseStruct_PrizeData_Core(dictionary, ref target, ref stringBuilder); }
        /// <summary>
        /// Reads the three integer prize fields from a dictionary that the caller has already
        /// extracted. The field keys are fixed here, while the outer key is chosen by the public
        /// callers.
        /// </summary>
        private static void ParseStruct_PrizeData_Core(Dictionary<String, Object> dictionary, ref PrizeData target, ref StringBuilder stringBuilder){
            // Every field parse shares the same StringBuilder, so problems with several fields of
            // one record all land in the same log.
            ServerResponseParseHelper.ParseInt(dictionary, "prize_type", ref target.prize_type, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "prize_id", ref target.prize_id, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "prize_num", ref target.prize_num, ref stringBuilder);
        }
        public static void ParseStruct_PrizeData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref PrizeData target, ref StringBuilder stringBuilder){ ParseStruct_PrizeData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Parses one PrizeData stored as a dictionary under stName. When the key is absent, target
        /// is not touched and the error is logged.
        /// </summary>
        public static void ParseStruct_PrizeData(Dictionary<String, Object> dictionary, String stName, ref PrizeData target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            // The target is reset to a new instance first, so fields absent from the response
            // cannot keep values from a previous parse into the same variable.
            target = new PrizeData();
            // The value under stName must itself be a Dictionary<String, Object>. Any other type
            // throws here, before the fields are read.
            Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)dictionary[stName];
            ParseStruct_PrizeData_Core(_dictionary, ref target, ref stringBuilder);
        }else{
            // A missing key is not an exception. The call returns normally, and the caller has to
            // check the StringBuilder to notice the failure.
            stringBuilder.AppendLine("convert error " + stName);
        };}
        public static void ParseStructArray_PrizeData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref PrizeData[] target, ref StringBuilder stringBuilder){ ParseStructArray_PrizeData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Builds a flat PrizeData array, one element per dictionary in the list under stName, with
        /// elements in list order.
        /// </summary>
        public static void ParseStructArray_PrizeData(Dictionary<String, Object> dictionary, String stName, ref PrizeData[] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            List<Object> values = (List<Object>)dictionary[stName];
            // An empty list yields a zero-length array and logs nothing. That is different from a
            // missing key, which logs an error and leaves target alone.
            target = new PrizeData[values.Count];
            Int32 loop_0 = 0;
            foreach(Object value_0 in values){
                target[loop_0] = new PrizeData();
                Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_0;
                // loop_0 is the write position and moves on only after the element is parsed.
                // Element i of the list becomes target[i].
                ParseStruct_PrizeData_Core(_dictionary, ref target[loop_0], ref stringBuilder);
                ++loop_0;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        public static void ParseStructArrayArray_PrizeData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref PrizeData[][] target, ref StringBuilder stringBuilder){ ParseStructArrayArray_PrizeData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Same two-level walk as the RoomItemGet version: the outer list becomes rows and each
        /// inner list becomes one row of PrizeData.
        /// </summary>
        public static void ParseStructArrayArray_PrizeData(Dictionary<String, Object> dictionary, String stName, ref PrizeData[][] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            List<Object> values = (List<Object>)dictionary[stName];
            target = new PrizeData[values.Count][];
            Int32 loop_0 = 0;
            // The cast to List<Object> happens per element inside foreach. A mixed list fails at
            // the first element that is not a list, after the earlier rows are already written.
            foreach(List<Object> value_0 in values){
                target[loop_0] = new PrizeData[value_0.Count];
                Int32 loop_1 = 0;
                foreach(Object value_1 in value_0){
                    target[loop_0][loop_1] = new PrizeData();
                    Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_1;
                    ParseStruct_PrizeData_Core(_dictionary, ref target[loop_0][loop_1], ref stringBuilder);
                    ++loop_1;
                }
                ++loop_0;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        private static void ParseStruct_RoomItemData_Core(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, ref RoomItemData target, ref StringBuilder stringBuilder){ ParseStruct_RoomItemData_Core(dictionary, ref target, ref stringBuilder); }
        /// <summary>
        /// Fills a RoomItemData from one dictionary. Integer fields go through ParseInt, name and
        /// desc go through ParseString, and param_list is read with the RoomItemParameter array
        /// parser below.
        /// </summary>
        private static void ParseStruct_RoomItemData_Core(Dictionary<String, Object> dictionary, ref RoomItemData target, ref StringBuilder stringBuilder){
            ServerResponseParseHelper.ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "x", ref target.x, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "y", ref target.y, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "use_num", ref target.use_num, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "desc", ref target.desc, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "param_exp", ref target.param_exp, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "param_pscore", ref target.param_pscore, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "param_time", ref target.param_time, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "param_score", ref target.param_score, ref stringBuilder);
            // The nested list is read with the same dictionary and log. If param_list is absent,
            // the log gains "convert error param_list" and the field keeps the value it has in the
            // fresh instance created by the caller.
            ParseStructArray_RoomItemParameter(dictionary, "param_list", ref target.param_list, ref stringBuilder);
        }
        public static void ParseStruct_RoomItemData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemData target, ref StringBuilder stringBuilder){ ParseStruct_RoomItemData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Single RoomItemData under stName. A fresh instance is made before parsing so that
        /// param_list and the scalar fields do not carry over.
        /// </summary>
        public static void ParseStruct_RoomItemData(Dictionary<String, Object> dictionary, String stName, ref RoomItemData target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            target = new RoomItemData();
            Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)dictionary[stName];
            ParseStruct_RoomItemData_Core(_dictionary, ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        public static void ParseStructArray_RoomItemData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemData[] target, ref StringBuilder stringBuilder){ ParseStructArray_RoomItemData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Flat RoomItemData array. Each element's param_list is parsed in turn, so errors from
        /// several items appear in the log one after another under the same key name.
        /// </summary>
        public static void ParseStructArray_RoomItemData(Dictionary<String, Object> dictionary, String stName, ref RoomItemData[] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            List<Object> values = (List<Object>)dictionary[stName];
            target = new RoomItemData[values.Count];
            Int32 loop_0 = 0;
            foreach(Object value_0 in values){
                target[loop_0] = new RoomItemData();
                Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_0;
                ParseStruct_RoomItemData_Core(_dictionary, ref target[loop_0], ref stringBuilder);
                ++loop_0;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        public static void ParseStructArrayArray_RoomItemData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemData[][] target, ref StringBuilder stringBuilder){ ParseStructArrayArray_RoomItemData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Jagged RoomItemData array. Each innermost element runs the full RoomItemData parse,
        /// including its nested param_list.
        /// </summary>
        public static void ParseStructArrayArray_RoomItemData(Dictionary<String, Object> dictionary, String stName, ref RoomItemData[][] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            List<Object> values = (List<Object>)dictionary[stName];
            target = new RoomItemData[values.Count][];
            Int32 loop_0 = 0;
            foreach(List<Object> value_0 in values){
                target[loop_0] = new RoomItemData[value_0.Count];
                Int32 loop_1 = 0;
                foreach(Object value_1 in value_0){
                    target[loop_0][loop_1] = new RoomItemData();
                    Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_1;
                    ParseStruct_RoomItemData_Core(_dictionary, ref target[loop_0][loop_1], ref stringBuilder);
                    ++loop_1;
                }
                ++loop_0;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        private static void ParseStruct_RoomItemParameter_Core(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, ref RoomItemParameter target, ref StringBuilder stringBuilder){ ParseStruct_RoomItemParameter_Core(dictionary, ref target, ref stringBuilder); }
        /// <summary>
        /// Reads the two integer fields of one RoomItemParameter. RoomItemData reaches it through
        /// ParseStructArray_RoomItemParameter for its param_list.
        /// </summary>
        private static void ParseStruct_RoomItemParameter_Core(Dictionary<String, Object> dictionary, ref RoomItemParameter target, ref StringBuilder stringBuilder){
            ServerResponseParseHelper.ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "param", ref target.param, ref stringBuilder);
        }
        public static void ParseStruct_RoomItemParameter(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemParameter target, ref StringBuilder stringBuilder){ ParseStruct_RoomItemParameter(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Single RoomItemParameter under stName. It is reset to a new instance, then filled, or
        /// left unchanged with an error logged if the key is absent.
        /// </summary>
        public static void ParseStruct_RoomItemParameter(Dictionary<String, Object> dictionary, String stName, ref RoomItemParameter target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            target = new RoomItemParameter();
            Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)dictionary[stName];
            ParseStruct_RoomItemParameter_Core(_dictionary, ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        public static void ParseStructArray_RoomItemParameter(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemParameter[] target, ref StringBuilder stringBuilder){ ParseStructArray_RoomItemParameter(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Used by ParseStruct_RoomItemData_Core with stName "param_list". The key is looked up in
        /// that item's own dictionary, not in the response root.
        /// </summary>
        public static void ParseStructArray_RoomItemParameter(Dictionary<String, Object> dictionary, String stName, ref RoomItemParameter[] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            List<Object> values = (List<Object>)dictionary[stName];
            // The length follows the list exactly, so an item whose list is empty gets an empty
            // param_list array rather than an error.
            target = new RoomItemParameter[values.Count];
            Int32 loop_0 = 0;
            foreach(Object value_0 in values){
                target[loop_0] = new RoomItemParameter();
                Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_0;
                ParseStruct_RoomItemParameter_Core(_dictionary, ref target[loop_0], ref stringBuilder);
                ++loop_0;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        public static void ParseStructArrayArray_RoomItemParameter(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemParameter[][] target, ref StringBuilder stringBuilder){ ParseStructArrayArray_RoomItemParameter(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Jagged RoomItemParameter array, built row by row with loop_0 and loop_1 as the write
        /// positions.
        /// </summary>
        public static void ParseStructArrayArray_RoomItemParameter(Dictionary<String, Object> dictionary, String stName, ref RoomItemParameter[][] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            List<Object> values = (List<Object>)dictionary[stName];
            target = new RoomItemParameter[values.Count][];
            Int32 loop_0 = 0;
            foreach(List<Object> value_0 in values){
                target[loop_0] = new RoomItemParameter[value_0.Count];
                Int32 loop_1 = 0;
                foreach(Object value_1 in value_0){
                    target[loop_0][loop_1] = new RoomItemParameter();
                    Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_1;
                    ParseStruct_RoomItemParameter_Core(_dictionary, ref target[loop_0][loop_1], ref stringBuilder);
                    ++loop_1;
                }
                ++loop_0;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        private static void ParseStruct_RoomItemSetData_Core(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, ref RoomItemSetData target, ref StringBuilder stringBuilder){ ParseStruct_RoomItemSetData_Core(dictionary, ref target, ref stringBuilder); }
        /// <summary>
        /// Reads the item id and the two integer coordinates loc_x and loc_y of one
        /// RoomItemSetData. No range checking is done here.
        /// </summary>
        private static void ParseStruct_RoomItemSetData_Core(Dictionary<String, Object> dictionary, ref RoomItemSetData target, ref StringBuilder stringBuilder){
            ServerResponseParseHelper.ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "loc_x", ref target.loc_x, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "loc_y", ref target.loc_y, ref stringBuilder);
        }
        public static void ParseStruct_RoomItemSetData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemSetData target, ref StringBuilder stringBuilder){ ParseStruct_RoomItemSetData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Single RoomItemSetData under stName, with the same reset-then-fill or log-and-skip
        /// behaviour as the other single parsers.
        /// </summary>
        public static void ParseStruct_RoomItemSetData(Dictionary<String, Object> dictionary, String stName, ref RoomItemSetData target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            target = new RoomItemSetData();
            Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)dictionary[stName];
            ParseStruct_RoomItemSetData_Core(_dictionary, ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        public static void ParseStructArray_RoomItemSetData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemSetData[] target, ref StringBuilder stringBuilder){ ParseStructArray_RoomItemSetData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Flat RoomItemSetData array. The element count and order match the list under stName.
        /// </summary>
        public static void ParseStructArray_RoomItemSetData(Dictionary<String, Object> dictionary, String stName, ref RoomItemSetData[] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            List<Object> values = (List<Object>)dictionary[stName];
            target = new RoomItemSetData[values.Count];
            Int32 loop_0 = 0;
            foreach(Object value_0 in values){
                target[loop_0] = new RoomItemSetData();
                Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_0;
                ParseStruct_RoomItemSetData_Core(_dictionary, ref target[loop_0], ref stringBuilder);
                ++loop_0;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        public static void ParseStructArrayArray_RoomItemSetData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemSetData[][] target, ref StringBuilder stringBuilder){ ParseStructArrayArray_RoomItemSetData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Jagged RoomItemSetData array. A null inner list fails on its Count, after the earlier
        /// rows have been written into target.
        /// </summary>
        public static void ParseStructArrayArray_RoomItemSetData(Dictionary<String, Object> dictionary, String stName, ref RoomItemSetData[][] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            List<Object> values = (List<Object>)dictionary[stName];
            target = new RoomItemSetData[values.Count][];
            Int32 loop_0 = 0;
            foreach(List<Object> value_0 in values){
                target[loop_0] = new RoomItemSetData[value_0.Count];
                Int32 loop_1 = 0;
                foreach(Object value_1 in value_0){
                    target[loop_0][loop_1] = new RoomItemSetData();
                    Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_1;
                    ParseStruct_RoomItemSetData_Core(_dictionary, ref target[loop_0][loop_1], ref stringBuilder);
                    ++loop_1;
                }
                ++loop_0;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        private static void ParseStruct_RoomSaveSlotData_Core(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, ref RoomSaveSlotData target, ref StringBuilder stringBuilder){ ParseStruct_RoomSaveSlotData_Core(dictionary, ref target, ref stringBuilder); }
        /// <summary>
        /// Reads a save slot record: save_slot as an integer, and name and update_time as strings.
        /// update_time is stored as received and is not turned into a date here.
        /// </summary>
        private static void ParseStruct_RoomSaveSlotData_Core(Dictionary<String, Object> dictionary, ref RoomSaveSlotData target, ref StringBuilder stringBuilder){
            ServerResponseParseHelper.ParseInt(dictionary, "save_slot", ref target.save_slot, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "update_time", ref target.update_time, ref stringBuilder);
        }
        public static void ParseStruct_RoomSaveSlotData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomSaveSlotData target, ref StringBuilder stringBuilder){ ParseStruct_RoomSaveSlotData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Single RoomSaveSlotData under stName. A fresh instance is created before the three
        /// fields are read.
        /// </summary>
        public static void ParseStruct_RoomSaveSlotData(Dictionary<String, Object> dictionary, String stName, ref RoomSaveSlotData target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            target = new RoomSaveSlotData();
            Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)dictionary[stName];
            ParseStruct_RoomSaveSlotData_Core(_dictionary, ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        public static void ParseStructArray_RoomSaveSlotData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomSaveSlotData[] target, ref StringBuilder stringBuilder){ ParseStructArray_RoomSaveSlotData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Flat RoomSaveSlotData array, one element per dictionary in the list, in list order.
        /// </summary>
        public static void ParseStructArray_RoomSaveSlotData(Dictionary<String, Object> dictionary, String stName, ref RoomSaveSlotData[] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            List<Object> values = (List<Object>)dictionary[stName];
            target = new RoomSaveSlotData[values.Count];
            Int32 loop_0 = 0;
            foreach(Object value_0 in values){
                target[loop_0] = new RoomSaveSlotData();
                Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_0;
                ParseStruct_RoomSaveSlotData_Core(_dictionary, ref target[loop_0], ref stringBuilder);
                ++loop_0;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        public static void ParseStructArrayArray_RoomSaveSlotData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomSaveSlotData[][] target, ref StringBuilder stringBuilder){ ParseStructArrayArray_RoomSaveSlotData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Jagged RoomSaveSlotData array. As in the other jagged parsers, the outer array is
        /// assigned to target before any row is parsed.
        /// </summary>
        public static void ParseStructArrayArray_RoomSaveSlotData(Dictionary<String, Object> dictionary, String stName, ref RoomSaveSlotData[][] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            List<Object> values = (List<Object>)dictionary[stName];
            target = new RoomSaveSlotData[values.Count][];
            Int32 loop_0 = 0;
            foreach(List<Object> value_0 in values){
                target[loop_0] = new RoomSaveSlotData[value_0.Count];
                Int32 loop_1 = 0;
                foreach(Object value_1 in value_0){
                    target[loop_0][loop_1] = new RoomSaveSlotData();
                    Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_1;
                    ParseStruct_RoomSaveSlotData_Core(_dictionary, ref target[loop_0][loop_1], ref stringBuilder);
                    ++loop_1;
                }
                ++loop_0;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        private static void ParseStruct_RoomItemBonusData_Core(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, ref RoomItemBonusData target, ref StringBuilder stringBuilder){ ParseStruct_RoomItemBonusData_Core(dictionary, ref target, ref stringBuilder); }
        /// <summary>
        /// Reads bonus_type, then the param_list of RoomItemBonusParam entries from the same
        /// dictionary. Both steps log into the shared StringBuilder.
        /// </summary>
        private static void ParseStruct_RoomItemBonusData_Core(Dictionary<String, Object> dictionary, ref RoomItemBonusData target, ref StringBuilder stringBuilder){
            ServerResponseParseHelper.ParseInt(dictionary, "bonus_type", ref target.bonus_type, ref stringBuilder);
            // This param_list key belongs to the bonus record's own dictionary. A missing list
            // logs "convert error param_list", the same text that RoomItemData logs, so the log
            // alone cannot tell the two apart.
            ParseStructArray_RoomItemBonusParam(dictionary, "param_list", ref target.param_list, ref stringBuilder);
        }
        public static void ParseStruct_RoomItemBonusData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemBonusData target, ref StringBuilder stringBuilder){ ParseStruct_RoomItemBonusData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Single RoomItemBonusData under stName. It is reset, then filled through the core parser,
        /// which also builds the nested param list.
        /// </summary>
        public static void ParseStruct_RoomItemBonusData(Dictionary<String, Object> dictionary, String stName, ref RoomItemBonusData target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            target = new RoomItemBonusData();
            Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)dictionary[stName];
            ParseStruct_RoomItemBonusData_Core(_dictionary, ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        public static void ParseStructArray_RoomItemBonusData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemBonusData[] target, ref StringBuilder stringBuilder){ ParseStructArray_RoomItemBonusData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Flat RoomItemBonusData array. Each element builds its own param_list array.
        /// </summary>
        public static void ParseStructArray_RoomItemBonusData(Dictionary<String, Object> dictionary, String stName, ref RoomItemBonusData[] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            List<Object> values = (List<Object>)dictionary[stName];
            target = new RoomItemBonusData[values.Count];
            Int32 loop_0 = 0;
            foreach(Object value_0 in values){
                target[loop_0] = new RoomItemBonusData();
                Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_0;
                ParseStruct_RoomItemBonusData_Core(_dictionary, ref target[loop_0], ref stringBuilder);
                ++loop_0;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        public static void ParseStructArrayArray_RoomItemBonusData(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemBonusData[][] target, ref StringBuilder stringBuilder){ ParseStructArrayArray_RoomItemBonusData(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Jagged RoomItemBonusData array. Nesting goes three levels deep here: rows, bonus
        /// records, then each record's param list.
        /// </summary>
        public static void ParseStructArrayArray_RoomItemBonusData(Dictionary<String, Object> dictionary, String stName, ref RoomItemBonusData[][] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            List<Object> values = (List<Object>)dictionary[stName];
            target = new RoomItemBonusData[values.Count][];
            Int32 loop_0 = 0;
            foreach(List<Object> value_0 in values){
                target[loop_0] = new RoomItemBonusData[value_0.Count];
                Int32 loop_1 = 0;
                foreach(Object value_1 in value_0){
                    target[loop_0][loop_1] = new RoomItemBonusData();
                    Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_1;
                    ParseStruct_RoomItemBonusData_Core(_dictionary, ref target[loop_0][loop_1], ref stringBuilder);
                    ++loop_1;
                }
                ++loop_0;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        private static void ParseStruct_RoomItemBonusParam_Core(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, ref RoomItemBonusParam target, ref StringBuilder stringBuilder){ ParseStruct_RoomItemBonusParam_Core(dictionary, ref target, ref stringBuilder); }
        /// <summary>
        /// Reads min_param and bonus_value of one RoomItemBonusParam.
        /// ParseStruct_RoomItemBonusData_Core reaches it through the array parser.
        /// </summary>
        private static void ParseStruct_RoomItemBonusParam_Core(Dictionary<String, Object> dictionary, ref RoomItemBonusParam target, ref StringBuilder stringBuilder){
            ServerResponseParseHelper.ParseInt(dictionary, "min_param", ref target.min_param, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "bonus_value", ref target.bonus_value, ref stringBuilder);
        }
        public static void ParseStruct_RoomItemBonusParam(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemBonusParam target, ref StringBuilder stringBuilder){ ParseStruct_RoomItemBonusParam(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Single RoomItemBonusParam under stName. A fresh instance is filled, or the key name is
        /// logged and target is left as it was.
        /// </summary>
        public static void ParseStruct_RoomItemBonusParam(Dictionary<String, Object> dictionary, String stName, ref RoomItemBonusParam target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            target = new RoomItemBonusParam();
            Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)dictionary[stName];
            ParseStruct_RoomItemBonusParam_Core(_dictionary, ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        public static void ParseStructArray_RoomItemBonusParam(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemBonusParam[] target, ref StringBuilder stringBuilder){ ParseStructArray_RoomItemBonusParam(dictionary, stName, ref target, ref stringBuilder); }
        /// <summary>
        /// Used with stName "param_list" by the bonus data core parser. An empty list gives a
        /// zero-length array without any log entry.
        /// </summary>
        public static void ParseStructArray_RoomItemBonusParam(Dictionary<String, Object> dictionary, String stName, ref RoomItemBonusParam[] target, ref StringBuilder stringBuilder){ if(dictionary.ContainsKey(stName)){
            List<Object> values = (List<Object>)dictionary[stName];
            target = new RoomItemBonusParam[values.Count];
            Int32 loop_0 = 0;
            foreach(Object value_0 in values){
                target[loop_0] = new RoomItemBonusParam();
                Dictionary<String, Object> _dictionary = (Dictionary<String, Object>)value_0;
                ParseStruct_RoomItemBonusParam_Core(_dictionary, ref target[loop_0], ref stringBuilder);
                ++loop_0;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        };}
        /// <summary>
        /// Extension form for jagged RoomItemBonusParam arrays. It ignores the helper and passes
        /// the same arguments to the static overload of the same name.
        /// </summary>
        public static void ParseStructArrayArray_RoomItemBonusParam(this ServerResponseParseHelper helper, Dictionary<String, Object> dictionary, String stName, ref RoomItemBonusParam[][] target, ref StringBuilder stringBuilder){ ParseStructArrayArray_RoomItemBonusParam(dictionary, stName, ref target, ref stringBuilder); }
    }
}
