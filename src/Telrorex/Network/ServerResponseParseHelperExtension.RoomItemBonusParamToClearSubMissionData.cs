/*
 * Turns server responses that are already decoded into Dictionary<string, object> nodes and
 * List<object> lists into typed records. The records cover room bonus parameters, shop products,
 * point shop items, sub-missions, order characters, orders, completion bonuses and cleared
 * sub-missions. Each record type has a Core method that copies named keys into the fields of an
 * existing target, and wrapper methods that find a key, allocate a single value, array or jagged
 * array, and run Core on each element. Composite records call their children's wrappers, so
 * parsing a SubMissionData walks down into character, bonus and order data. A missing key appends
 * a "convert error" line to one shared StringBuilder and parsing goes on, so the caller reads that
 * builder afterwards to see which keys were absent.
 */
using Framework;
using System.Collections.Generic;
using System.Text;

namespace Telrorex.Network
{
	// パーサー拡張
	// ボーナスパラメータ情報
	// 商品データ
	// ポイント商店アイテムデータ
	// サブミッションアイテムデータ
	// 依頼者情報
	// 依頼情報
	// 依頼完了特典情報
	// サブミッション完了時データ
    public static partial class ServerResponseParseHelperExtension
    {
        /// <summary>
        /// Builds a jagged array from the list of lists under stName, and each inner list gets its
        /// own row length. For example [[a,b],[c]] gives target.Length 2 with rows of length 2 and
        /// 1. Each element is newly constructed and then filled by
        /// ParseStruct_RoomItemBonusParam_Core. If stName is absent, target keeps whatever it held
        /// before and only an error line is added.
        /// </summary>
        public static void ParseStructArrayArray_RoomItemBonusParam(Dictionary<string, object> dictionary, string stName, ref RoomItemBonusParam[][] target, ref StringBuilder stringBuilder)
        {
            // This key test is the only guard here. A key that is present but whose value is not a
            // List<object> makes the cast below throw InvalidCastException instead of logging an
            // error.
            if (dictionary.ContainsKey(stName))
            {
                var list0 = (List<object>)dictionary[stName];
                // The outer array is sized from list0.Count before the loop, so an empty list
                // gives a zero-length array rather than null and logs nothing.
                target = new RoomItemBonusParam[list0.Count][];
                var index0 = 0;
                foreach (var obj0 in list0)
                {
                    var list1 = (List<object>)obj0;
                    // Each row is sized from its own inner list, so rows can have different
                    // lengths. An empty inner list gives an empty row, not a skipped one.
                    target[index0] = new RoomItemBonusParam[list1.Count];
                    var index1 = 0;
                    foreach (var obj1 in list1)
                    {
                        // A fresh instance goes into the slot before Core runs, so the ref
                        // argument below writes straight into the array element, and fields that
                        // Core leaves unset keep the type's defaults.
                        target[index0][index1] = new RoomItemBonusParam();
                        // Every inner entry must be a Dictionary<string, object>. A list of
                        // numbers or strings at this depth throws InvalidCastException.
                        var dict0 = (Dictionary<string, object>)obj1;
                        ParseStruct_RoomItemBonusParam_Core(dict0, ref target[index0][index1], ref stringBuilder);
                        // index1 moves in step with the enumeration of list1, so element positions
                        // keep the server's list order.
                        ++index1;
                    }
                    ++index0;
                }
            }
            else
            {
                // The message holds only the key name and not the enclosing record. The same key
                // missing from two different records therefore produces identical lines in the
                // builder.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        /// <summary>
        /// The helper argument is never used. This private extension overload only forwards, so
        /// code holding a ServerResponseParseHelper can call the parse with method syntax.
        /// </summary>
        private static void ParseStruct_ShopProductData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref ShopProductData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_ShopProductData_Core(dictionary, ref target, ref stringBuilder);
        }
        
        /// <summary>
        /// Copies the nine int keys and one string key of a product into target in place. target
        /// must already be assigned, because its fields are written through ref. Each key goes
        /// through ServerResponseParseHelper.ParseInt or ParseString with the same builder, so
        /// anything those calls record sits alongside the wrapper's error lines.
        /// </summary>
        private static void ParseStruct_ShopProductData_Core(Dictionary<string, object> dictionary, ref ShopProductData target, ref StringBuilder stringBuilder)
        {
            ServerResponseParseHelper.ParseInt(dictionary, "product_id", ref target.product_id, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "price_cp", ref target.price_cp, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "prize_type", ref target.prize_type, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "prize_id", ref target.prize_id, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "prize_num", ref target.prize_num, ref stringBuilder);
            // prize_base_num and prize_bonus_num are read as separate keys, each stored as sent.
            // prize_num is also stored as sent and is not computed from them here.
            ServerResponseParseHelper.ParseInt(dictionary, "prize_base_num", ref target.prize_base_num, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "prize_bonus_num", ref target.prize_bonus_num, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "sale_flg", ref target.sale_flg, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "bonus_percent", ref target.bonus_percent, ref stringBuilder);
            // sales_msg is the only string field of the product. The other nine keys go through
            // ParseInt.
            ServerResponseParseHelper.ParseString(dictionary, "sales_msg", ref target.sales_msg, ref stringBuilder);
        }
        /// <summary>
        /// Extension form that forwards every argument unchanged to the static overload below.
        /// </summary>
        public static void ParseStruct_ShopProductData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref ShopProductData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_ShopProductData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Looks up stName, replaces target with a new instance and fills it from the nested
        /// dictionary. Values left in the same variable by an earlier parse are therefore
        /// discarded. If the key is missing, target is left exactly as it was.
        /// </summary>
        public static void ParseStruct_ShopProductData(Dictionary<string, object> dictionary, string stName, ref ShopProductData target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                // The new instance is created before the cast, so if the cast throws, target has
                // already been replaced by a default value.
                target = new ShopProductData();
                // The value under stName must be a Dictionary<string, object>. Any other non-null
                // type throws InvalidCastException here.
                var dict0 = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_ShopProductData_Core(dict0, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        /// <summary>
        /// Extension form that forwards to the static single-level array parser.
        /// </summary>
        public static void ParseStructArray_ShopProductData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref ShopProductData[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_ShopProductData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Produces one element per entry in the list under stName, in list order. For example,
        /// three product dictionaries give a ShopProductData[3], and an empty list gives
        /// ShopProductData[0].
        /// </summary>
        public static void ParseStructArray_ShopProductData(Dictionary<string, object> dictionary, string stName, ref ShopProductData[] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var list0 = (List<object>)dictionary[stName];
                target = new ShopProductData[list0.Count];
                var index0 = 0;
                foreach (var obj0 in list0)
                {
                    // A fresh element is stored before Core is called, because Core writes fields
                    // through a ref to this array slot.
                    target[index0] = new ShopProductData();
                    var dict0 = (Dictionary<string, object>)obj0;
                    ParseStruct_ShopProductData_Core(dict0, ref target[index0], ref stringBuilder);
                    ++index0;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        /// <summary>
        /// Extension form that forwards to the static jagged-array parser.
        /// </summary>
        public static void ParseStructArrayArray_ShopProductData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref ShopProductData[][] target, ref StringBuilder stringBuilder)
        {
            ParseStructArrayArray_ShopProductData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Same two-level walk as the room bonus version, but each leaf dictionary is filled by the
        /// ShopProductData Core method.
        /// </summary>
        public static void ParseStructArrayArray_ShopProductData(Dictionary<string, object> dictionary, string stName, ref ShopProductData[][] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var list0 = (List<object>)dictionary[stName];
                target = new ShopProductData[list0.Count][];
                var index0 = 0;
                foreach (var obj0 in list0)
                {
                    // Each entry of the outer list must itself be a List<object>. A dictionary at
                    // this depth throws InvalidCastException.
                    var list1 = (List<object>)obj0;
                    target[index0] = new ShopProductData[list1.Count];
                    var index1 = 0;
                    foreach (var obj1 in list1)
                    {
                        target[index0][index1] = new ShopProductData();
                        var dict0 = (Dictionary<string, object>)obj1;
                        ParseStruct_ShopProductData_Core(dict0, ref target[index0][index1], ref stringBuilder);
                        ++index1;
                    }
                    ++index0;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        /// <summary>
        /// Private extension overload that ignores helper and forwards to the static Core method.
        /// </summary>
        private static void ParseStruct_PointShopItemData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref PointShopItemData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_PointShopItemData_Core(dictionary, ref target, ref stringBuilder);
        }
        
        /// <summary>
        /// Reads three ints and the item name, then a nested prize record. The nested record is
        /// read last, so its error line, if any, follows those of the scalar keys.
        /// </summary>
        private static void ParseStruct_PointShopItemData_Core(Dictionary<string, object> dictionary, ref PointShopItemData target, ref StringBuilder stringBuilder)
        {
            ServerResponseParseHelper.ParseInt(dictionary, "shop_item_id", ref target.shop_item_id, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "item_name", ref target.item_name, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "new_item_flg", ref target.new_item_flg, ref stringBuilder);
            // The nested prize record comes from the same item dictionary under "prize_data". If
            // that key is absent, the error line names "prize_data" and target.prize_data keeps
            // its previous value.
            ParseStruct_PrizeData(dictionary, "prize_data", ref target.prize_data, ref stringBuilder);
        }
        public static void ParseStruct_PointShopItemData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PointShopItemData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_PointShopItemData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Single-record wrapper. A present key gets a fresh PointShopItemData filled by Core. A
        /// missing key logs an error and leaves target untouched.
        /// </summary>
        public static void ParseStruct_PointShopItemData(Dictionary<string, object> dictionary, string stName, ref PointShopItemData target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                target = new PointShopItemData();
                var dict0 = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_PointShopItemData_Core(dict0, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        public static void ParseStructArray_PointShopItemData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PointShopItemData[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_PointShopItemData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Array wrapper. Each list entry becomes one newly constructed PointShopItemData, placed
        /// at the same index as in the list.
        /// </summary>
        public static void ParseStructArray_PointShopItemData(Dictionary<string, object> dictionary, string stName, ref PointShopItemData[] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var list0 = (List<object>)dictionary[stName];
                target = new PointShopItemData[list0.Count];
                var index0 = 0;
                foreach (var obj0 in list0)
                {
                    target[index0] = new PointShopItemData();
                    var dict0 = (Dictionary<string, object>)obj0;
                    ParseStruct_PointShopItemData_Core(dict0, ref target[index0], ref stringBuilder);
                    ++index0;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        public static void ParseStructArrayArray_PointShopItemData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PointShopItemData[][] target, ref StringBuilder stringBuilder)
        {
            ParseStructArrayArray_PointShopItemData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Jagged wrapper. Outer and inner arrays are sized from their own lists, and each leaf
        /// dictionary is filled in place through the ref to its slot.
        /// </summary>
        public static void ParseStructArrayArray_PointShopItemData(Dictionary<string, object> dictionary, string stName, ref PointShopItemData[][] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var list0 = (List<object>)dictionary[stName];
                target = new PointShopItemData[list0.Count][];
                var index0 = 0;
                foreach (var obj0 in list0)
                {
                    var list1 = (List<object>)obj0;
                    target[index0] = new PointShopItemData[list1.Count];
                    var index1 = 0;
                    foreach (var obj1 in list1)
                    {
                        target[index0][index1] = new PointShopItemData();
                        var dict0 = (Dictionary<string, object>)obj1;
                        ParseStruct_PointShopItemData_Core(dict0, ref target[index0][index1], ref stringBuilder);
                        ++index1;
                    }
                    ++index0;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        /// <summary>
        /// Private extension overload that forwards, without helper, to the static SubMissionData
        /// Core method.
        /// </summary>
        private static void ParseStruct_SubMissionData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref SubMissionData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_SubMissionData_Core(dictionary, ref target, ref stringBuilder);
        }
        
        /// <summary>
        /// Assembles a sub-mission from three child records in a fixed order. Error lines for
        /// missing children reach the builder as character data, then complete bonus, then order
        /// list. Each child parse is independent, so one missing child does not stop the others.
        /// </summary>
        private static void ParseStruct_SubMissionData_Core(Dictionary<string, object> dictionary, ref SubMissionData target, ref StringBuilder stringBuilder)
        {
            // The character record is looked up under "order_character_data" inside the
            // sub-mission dictionary and replaced with a fresh instance when present.
            ParseStruct_OrderCharacterData(dictionary, "order_character_data", ref target.order_character_data, ref stringBuilder);
            // The completion bonus is stored under the key "complete_bonus", not under a name
            // matching its type.
            ParseStruct_OrderCompleteBonusData(dictionary, "complete_bonus", ref target.complete_bonus, ref stringBuilder);
            // order_list is parsed as a single-level array. A list of order dictionaries becomes
            // target.order_list sized to that list, and an empty list gives an empty array.
            ParseStructArray_OrderData(dictionary, "order_list", ref target.order_list, ref stringBuilder);
        }
        public static void ParseStruct_SubMissionData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref SubMissionData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_SubMissionData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Single-record wrapper. A fresh SubMissionData is filled from the nested dictionary,
        /// which in turn fills its three children.
        /// </summary>
        public static void ParseStruct_SubMissionData(Dictionary<string, object> dictionary, string stName, ref SubMissionData target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                target = new SubMissionData();
                var dict0 = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_SubMissionData_Core(dict0, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        public static void ParseStructArray_SubMissionData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref SubMissionData[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_SubMissionData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Array wrapper. Each sub-mission entry is built through Core, so every element gets its
        /// own character, bonus and order list.
        /// </summary>
        public static void ParseStructArray_SubMissionData(Dictionary<string, object> dictionary, string stName, ref SubMissionData[] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var list0 = (List<object>)dictionary[stName];
                target = new SubMissionData[list0.Count];
                var index0 = 0;
                foreach (var obj0 in list0)
                {
                    target[index0] = new SubMissionData();
                    var dict0 = (Dictionary<string, object>)obj0;
                    ParseStruct_SubMissionData_Core(dict0, ref target[index0], ref stringBuilder);
                    ++index0;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        public static void ParseStructArrayArray_SubMissionData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref SubMissionData[][] target, ref StringBuilder stringBuilder)
        {
            ParseStructArrayArray_SubMissionData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Jagged wrapper over SubMissionData. Each leaf runs the full three-child parse, so a
        /// missing child key logs one line per leaf where it is absent.
        /// </summary>
        public static void ParseStructArrayArray_SubMissionData(Dictionary<string, object> dictionary, string stName, ref SubMissionData[][] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var list0 = (List<object>)dictionary[stName];
                target = new SubMissionData[list0.Count][];
                var index0 = 0;
                foreach (var obj0 in list0)
                {
                    var list1 = (List<object>)obj0;
                    target[index0] = new SubMissionData[list1.Count];
                    var index1 = 0;
                    foreach (var obj1 in list1)
                    {
                        target[index0][index1] = new SubMissionData();
                        var dict0 = (Dictionary<string, object>)obj1;
                        ParseStruct_SubMissionData_Core(dict0, ref target[index0][index1], ref stringBuilder);
                        ++index1;
                    }
                    ++index0;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        /// <summary>
        /// Private extension overload that forwards, without helper, to the static
        /// OrderCharacterData Core method.
        /// </summary>
        private static void ParseStruct_OrderCharacterData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref OrderCharacterData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_OrderCharacterData_Core(dictionary, ref target, ref stringBuilder);
        }
        
        /// <summary>
        /// Fills an order character from one int id, one string info and four int keys named face,
        /// body, hair and cloth. All six are read from the same flat dictionary.
        /// </summary>
        private static void ParseStruct_OrderCharacterData_Core(Dictionary<string, object> dictionary, ref OrderCharacterData target, ref StringBuilder stringBuilder)
        {
            ServerResponseParseHelper.ParseInt(dictionary, "order_character_id", ref target.order_character_id, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "order_character_info", ref target.order_character_info, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "face", ref target.face, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "body", ref target.body, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "hair", ref target.hair, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "cloth", ref target.cloth, ref stringBuilder);
        }
        public static void ParseStruct_OrderCharacterData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref OrderCharacterData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_OrderCharacterData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Single-record wrapper used by the sub-mission parse. If the key is missing, the previous
        /// character value stays in place.
        /// </summary>
        public static void ParseStruct_OrderCharacterData(Dictionary<string, object> dictionary, string stName, ref OrderCharacterData target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                target = new OrderCharacterData();
                var dict0 = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_OrderCharacterData_Core(dict0, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        public static void ParseStructArray_OrderCharacterData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref OrderCharacterData[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_OrderCharacterData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Array wrapper. Output length equals the list length, and element order follows the list.
        /// </summary>
        public static void ParseStructArray_OrderCharacterData(Dictionary<string, object> dictionary, string stName, ref OrderCharacterData[] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var list0 = (List<object>)dictionary[stName];
                target = new OrderCharacterData[list0.Count];
                var index0 = 0;
                foreach (var obj0 in list0)
                {
                    target[index0] = new OrderCharacterData();
                    var dict0 = (Dictionary<string, object>)obj0;
                    ParseStruct_OrderCharacterData_Core(dict0, ref target[index0], ref stringBuilder);
                    ++index0;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        public static void ParseStructArrayArray_OrderCharacterData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref OrderCharacterData[][] target, ref StringBuilder stringBuilder)
        {
            ParseStructArrayArray_OrderCharacterData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Jagged wrapper. Rows are sized from their own inner lists, so ragged input is kept as
        /// ragged.
        /// </summary>
        public static void ParseStructArrayArray_OrderCharacterData(Dictionary<string, object> dictionary, string stName, ref OrderCharacterData[][] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var list0 = (List<object>)dictionary[stName];
                target = new OrderCharacterData[list0.Count][];
                var index0 = 0;
                foreach (var obj0 in list0)
                {
                    var list1 = (List<object>)obj0;
                    target[index0] = new OrderCharacterData[list1.Count];
                    var index1 = 0;
                    foreach (var obj1 in list1)
                    {
                        target[index0][index1] = new OrderCharacterData();
                        var dict0 = (Dictionary<string, object>)obj1;
                        ParseStruct_OrderCharacterData_Core(dict0, ref target[index0][index1], ref stringBuilder);
                        ++index1;
                    }
                    ++index0;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        /// <summary>
        /// Private extension overload that forwards, without helper, to the static OrderData Core
        /// method.
        /// </summary>
        private static void ParseStruct_OrderData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref OrderData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_OrderData_Core(dictionary, ref target, ref stringBuilder);
        }
        
        /// <summary>
        /// Reads eight keys of one order. "index" comes from the payload and is not the element's
        /// position, so after an array parse target[i].index need not equal i.
        /// </summary>
        private static void ParseStruct_OrderData_Core(Dictionary<string, object> dictionary, ref OrderData target, ref StringBuilder stringBuilder)
        {
            ServerResponseParseHelper.ParseInt(dictionary, "index", ref target.index, ref stringBuilder);
            // message is the only string among the order fields. clear_flg, count, count_type and
            // the three prize keys are read as ints.
            ServerResponseParseHelper.ParseString(dictionary, "message", ref target.message, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "clear_flg", ref target.clear_flg, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "count", ref target.count, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "count_type", ref target.count_type, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "prize_type", ref target.prize_type, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "prize_id", ref target.prize_id, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "prize_num", ref target.prize_num, ref stringBuilder);
        }
        public static void ParseStruct_OrderData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref OrderData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_OrderData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Single-order wrapper. The cleared sub-mission parse calls it for "order_data".
        /// </summary>
        public static void ParseStruct_OrderData(Dictionary<string, object> dictionary, string stName, ref OrderData target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                target = new OrderData();
                var dict0 = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_OrderData_Core(dict0, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        public static void ParseStructArray_OrderData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref OrderData[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_OrderData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Array wrapper. The sub-mission parse calls it for "order_list", and each dictionary in
        /// the list becomes one newly constructed OrderData.
        /// </summary>
        public static void ParseStructArray_OrderData(Dictionary<string, object> dictionary, string stName, ref OrderData[] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var list0 = (List<object>)dictionary[stName];
                target = new OrderData[list0.Count];
                var index0 = 0;
                foreach (var obj0 in list0)
                {
                    target[index0] = new OrderData();
                    var dict0 = (Dictionary<string, object>)obj0;
                    ParseStruct_OrderData_Core(dict0, ref target[index0], ref stringBuilder);
                    ++index0;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        public static void ParseStructArrayArray_OrderData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref OrderData[][] target, ref StringBuilder stringBuilder)
        {
            ParseStructArrayArray_OrderData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Jagged wrapper over OrderData. A list of lists of order dictionaries becomes rows of the
        /// same lengths.
        /// </summary>
        public static void ParseStructArrayArray_OrderData(Dictionary<string, object> dictionary, string stName, ref OrderData[][] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var list0 = (List<object>)dictionary[stName];
                target = new OrderData[list0.Count][];
                var index0 = 0;
                foreach (var obj0 in list0)
                {
                    var list1 = (List<object>)obj0;
                    target[index0] = new OrderData[list1.Count];
                    var index1 = 0;
                    foreach (var obj1 in list1)
                    {
                        target[index0][index1] = new OrderData();
                        var dict0 = (Dictionary<string, object>)obj1;
                        ParseStruct_OrderData_Core(dict0, ref target[index0][index1], ref stringBuilder);
                        ++index1;
                    }
                    ++index0;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        /// <summary>
        /// Private extension overload that forwards, without helper, to the static completion bonus
        /// Core method.
        /// </summary>
        private static void ParseStruct_OrderCompleteBonusData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref OrderCompleteBonusData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_OrderCompleteBonusData_Core(dictionary, ref target, ref stringBuilder);
        }
        
        /// <summary>
        /// Uses the same message, clear_flg and prize keys as an order, but has no index, count or
        /// count_type, so those keys are never read for a bonus.
        /// </summary>
        private static void ParseStruct_OrderCompleteBonusData_Core(Dictionary<string, object> dictionary, ref OrderCompleteBonusData target, ref StringBuilder stringBuilder)
        {
            ServerResponseParseHelper.ParseString(dictionary, "message", ref target.message, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "clear_flg", ref target.clear_flg, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "prize_type", ref target.prize_type, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "prize_id", ref target.prize_id, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "prize_num", ref target.prize_num, ref stringBuilder);
        }
        public static void ParseStruct_OrderCompleteBonusData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref OrderCompleteBonusData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_OrderCompleteBonusData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Single-record wrapper. A present key gets a fresh OrderCompleteBonusData, and a missing
        /// key logs its name and leaves target as it was.
        /// </summary>
        public static void ParseStruct_OrderCompleteBonusData(Dictionary<string, object> dictionary, string stName, ref OrderCompleteBonusData target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                target = new OrderCompleteBonusData();
                var dict0 = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_OrderCompleteBonusData_Core(dict0, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        public static void ParseStructArray_OrderCompleteBonusData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref OrderCompleteBonusData[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_OrderCompleteBonusData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Array wrapper. Each list entry is cast to a dictionary and filled in place through a ref
        /// to its slot.
        /// </summary>
        public static void ParseStructArray_OrderCompleteBonusData(Dictionary<string, object> dictionary, string stName, ref OrderCompleteBonusData[] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var list0 = (List<object>)dictionary[stName];
                target = new OrderCompleteBonusData[list0.Count];
                var index0 = 0;
                foreach (var obj0 in list0)
                {
                    target[index0] = new OrderCompleteBonusData();
                    var dict0 = (Dictionary<string, object>)obj0;
                    ParseStruct_OrderCompleteBonusData_Core(dict0, ref target[index0], ref stringBuilder);
                    ++index0;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        public static void ParseStructArrayArray_OrderCompleteBonusData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref OrderCompleteBonusData[][] target, ref StringBuilder stringBuilder)
        {
            ParseStructArrayArray_OrderCompleteBonusData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Jagged wrapper over completion bonuses, built by the same two-level walk as the other
        /// record types.
        /// </summary>
        public static void ParseStructArrayArray_OrderCompleteBonusData(Dictionary<string, object> dictionary, string stName, ref OrderCompleteBonusData[][] target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var list0 = (List<object>)dictionary[stName];
                target = new OrderCompleteBonusData[list0.Count][];
                var index0 = 0;
                foreach (var obj0 in list0)
                {
                    var list1 = (List<object>)obj0;
                    target[index0] = new OrderCompleteBonusData[list1.Count];
                    var index1 = 0;
                    foreach (var obj1 in list1)
                    {
                        target[index0][index1] = new OrderCompleteBonusData();
                        var dict0 = (Dictionary<string, object>)obj1;
                        ParseStruct_OrderCompleteBonusData_Core(dict0, ref target[index0][index1], ref stringBuilder);
                        ++index1;
                    }
                    ++index0;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        /// <summary>
        /// Private extension overload that forwards, without helper, to the static
        /// ClearSubMissionData Core method.
        /// </summary>
        private static void ParseStruct_ClearSubMissionData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref ClearSubMissionData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_ClearSubMissionData_Core(dictionary, ref target, ref stringBuilder);
        }
        
        /// <summary>
        /// Builds the cleared sub-mission result from a character id, an info string and one nested
        /// order. The nested order goes through the full single-record wrapper, so a missing
        /// "order_data" key is logged like any other.
        /// </summary>
        private static void ParseStruct_ClearSubMissionData_Core(Dictionary<string, object> dictionary, ref ClearSubMissionData target, ref StringBuilder stringBuilder)
        {
            ServerResponseParseHelper.ParseInt(dictionary, "order_character_id", ref target.order_character_id, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "info", ref target.info, ref stringBuilder);
            // A sub-mission holds a list of orders, but a cleared result carries a single
            // OrderData under "order_data".
            ParseStruct_OrderData(dictionary, "order_data", ref target.order_data, ref stringBuilder);
        }
        public static void ParseStruct_ClearSubMissionData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref ClearSubMissionData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_ClearSubMissionData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Single-record wrapper. The target is replaced with a fresh ClearSubMissionData only when
        /// stName is present.
        /// </summary>
        public static void ParseStruct_ClearSubMissionData(Dictionary<string, object> dictionary, string stName, ref ClearSubMissionData target, ref StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                target = new ClearSubMissionData();
                var dict0 = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_ClearSubMissionData_Core(dict0, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        /// <summary>
        /// Extension form that passes every argument unchanged to the static ClearSubMissionData
        /// array parser.
        /// </summary>
        public static void ParseStructArray_ClearSubMissionData (this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref ClearSubMissionData[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_ClearSubMissionData(dictionary, stName, ref target, ref stringBuilder);
        }
    }
}
