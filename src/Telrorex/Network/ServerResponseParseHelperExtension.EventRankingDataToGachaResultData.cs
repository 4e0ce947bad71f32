/*
 * Turns generic dictionary-and-list trees from a server response into typed records and arrays for
 * event ranking entries, special stage effects, medal boxes, friends, friend ranking events with
 * their clear levels, and gacha results. Each record type gets a private core that reads its named
 * keys into the fields of a target it is handed, plus public wrappers for one object, a flat array
 * and an array of arrays that look up a key, cast the value, create fresh instances and hand each
 * one to the core. Failures to find a key are not thrown but appended to a shared StringBuilder as
 * "convert error <key>", which every call, nested ones included, writes to, so the caller checks
 * one builder after the whole parse. Nested objects, such as a ranking event's clear levels or a
 * gacha result's skill and prize, are parsed by calling the sibling wrappers from inside a core.
 */
using Telrorex.Network;
using System.Text;
using System.Collections.Generic;
using Framework;

namespace Telrorex.Network
{
  public static partial class ServerResponseParseHelperExtension
  {
    /// <summary>
    /// Reads the five fields of one ranking entry from a dictionary the caller has already
    /// extracted; it does no key check of its own for the object, so callers must pass the inner
    /// dictionary, not the parent that holds it.
    /// </summary>
    private static void ParseStruct_EventRankingData_Core(Dictionary<string, object> dictionary, ref EventRankingData target, ref StringBuilder stringBuilder)
    {
			// Each field is read by key with a ref to the field itself, so values land directly in
			// the target; the order of these calls only sets the order of any lines they add to
			// the builder.
			ServerResponseParseHelper.ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "chara", ref target.chara, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "point", ref target.point, ref stringBuilder);
    }
    /// <summary>
    /// Extension form for callers holding a helper instance; the helper is ignored and the call
    /// forwards unchanged to the static overload below.
    /// </summary>
    public static void ParseStruct_EventRankingData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref EventRankingData target, ref StringBuilder stringBuilder)
    {
      ParseStruct_EventRankingData(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Parses the object stored under stName into target; if the key is absent the target is left
    /// exactly as the caller passed it and one error line is logged.
    /// </summary>
    public static void ParseStruct_EventRankingData(Dictionary<string, object> dictionary, string stName, ref EventRankingData target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        // The target is replaced with a new instance before any field is read, so nothing from the
        // value passed in survives into the parsed result.
        target = new EventRankingData();
        // An explicit cast, so a value under stName that is not a Dictionary<string, object>
        // throws InvalidCastException, and a null value becomes a null dictionary that is then
        // handed to the core.
        var dictionarySt = (Dictionary<string, object>)dictionary[stName];
        ParseStruct_EventRankingData_Core(dictionarySt, ref target, ref stringBuilder);
      }
      else
      {
        // The logged line names only the key, not the enclosing record, so "convert error rank"
        // looks the same whichever parent it came from.
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    /// <summary>
    /// Extension form of the flat array parser; the helper argument is not used.
    /// </summary>
    public static void ParseStructArray_EventRankingData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref EventRankingData[] target, ref StringBuilder stringBuilder)
    {
      ParseStructArray_EventRankingData(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Parses a list of objects under stName into a new array with one element per list item, in
    /// list order.
    /// </summary>
    public static void ParseStructArray_EventRankingData(Dictionary<string, object> dictionary, string stName, ref EventRankingData[] target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        // The value must be a List<object>; any other type throws InvalidCastException, and a null
        // value makes list.Count throw NullReferenceException.
        var list = (List<object>)dictionary[stName];
        // The array is sized from the list before the loop, so an empty list gives a zero-length
        // array rather than null and logs nothing; three items give length 3 filled at indexes 0,
        // 1 and 2.
        target = new EventRankingData[list.Count];
        var index  = 0;
        foreach (var item in list)
        {
          // Each slot gets a fresh instance before its fields are read; for a reference type the
          // slot would otherwise still be null and reading into its fields would throw.
          target[index] = new EventRankingData();
          var dictionarySt = (Dictionary<string, object>)item;
          // Passing ref target[index] makes the core write into the stored element itself, which
          // matters if the type is a value type, since a plain argument would fill a copy.
          ParseStruct_EventRankingData_Core(dictionarySt, ref target[index], ref stringBuilder);
          ++index;
        }
      }
      else
      {
        // When the key is absent the caller's array reference is left as it was, possibly null, so
        // callers should not assume the array exists after a logged error.
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    /// <summary>
    /// Extension form of the jagged array parser; the helper argument is not used.
    /// </summary>
    public static void ParseStructArrayArray_EventRankingData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref EventRankingData[][] target, ref StringBuilder stringBuilder)
    {
      ParseStructArrayArray_EventRankingData(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Parses a list of lists under stName into a jagged array whose outer length is the outer list
    /// count and whose rows each match their inner list; for [[a, b], []] the result has two rows
    /// of lengths 2 and 0.
    /// </summary>
    public static void ParseStructArrayArray_EventRankingData(Dictionary<string, object> dictionary, string stName, ref EventRankingData[][] target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        // Only the outer value is checked by key; the inner lists and their items are cast without
        // any check or error line.
        var list = (List<object>)dictionary[stName];
        target = new EventRankingData[list.Count][];
        var arrayStIndex  = 0;
        // The typed foreach variable performs an explicit cast of each outer item, so an item that
        // is not a List<object> throws InvalidCastException partway through, leaving earlier rows
        // filled and later ones null.
        foreach (List<object> arrayItem in list)
        {
          // Each row is allocated at its own inner count, so rows may differ in length.
          target[arrayStIndex] = new EventRankingData[arrayItem.Count];
          var index  = 0;
          foreach (object item in arrayItem)
          {
            // The element is created before the core runs for the same reason as in the flat
            // parser: the core only fills fields and never creates the instance.
            target[arrayStIndex][index] = new EventRankingData();
            var dictionarySt = (Dictionary<string, object>)item;
            ParseStruct_EventRankingData_Core(dictionarySt, ref target[arrayStIndex][index], ref stringBuilder);
            ++index;
          }
          // The row index advances only after a whole inner list is done, so it always equals the
          // number of completed rows.
          ++arrayStIndex;
        }
      }
      else
      {
        // Same missing-key handling as the single and flat forms: the jagged array is left
        // untouched and one line is logged.
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    /// <summary>
    /// Private extension overload of the core that drops the helper and forwards to the static core
    /// below.
    /// </summary>
    private static void ParseStruct_SpecialStageEffects_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref SpecialStageEffects target, ref StringBuilder stringBuilder)
    {
      ParseStruct_SpecialStageEffects_Core(dictionary, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Reads the background id and the two music keys of a special stage into the given target;
    /// callers supply the inner dictionary.
    /// </summary>
    private static void ParseStruct_SpecialStageEffects_Core(Dictionary<string, object> dictionary, ref SpecialStageEffects target, ref StringBuilder stringBuilder)
    {
			// The integer and string fields are read with separate typed helpers, so the key name
			// and the helper must both change if a field's type changes.
			ServerResponseParseHelper.ParseInt(dictionary, "bg_id", ref target.bg_id, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "bgm", ref target.bgm, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "bgm_fever", ref target.bgm_fever, ref stringBuilder);
    }
    public static void ParseStruct_SpecialStageEffects(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref SpecialStageEffects target, ref StringBuilder stringBuilder)
    {
      ParseStruct_SpecialStageEffects(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Same lookup, replace, cast and fill sequence as the ranking entry parser, ending in the
    /// special stage core.
    /// </summary>
    public static void ParseStruct_SpecialStageEffects(Dictionary<string, object> dictionary, string stName, ref SpecialStageEffects target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        target = new SpecialStageEffects();
        var dictionarySt = (Dictionary<string, object>)dictionary[stName];
        ParseStruct_SpecialStageEffects_Core(dictionarySt, ref target, ref stringBuilder);
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    public static void ParseStructArray_SpecialStageEffects(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref SpecialStageEffects[] target, ref StringBuilder stringBuilder)
    {
      ParseStructArray_SpecialStageEffects(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Builds one special stage record per list item; an empty list yields an empty array with no
    /// error line.
    /// </summary>
    public static void ParseStructArray_SpecialStageEffects(Dictionary<string, object> dictionary, string stName, ref SpecialStageEffects[] target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        var list = (List<object>)dictionary[stName];
        target = new SpecialStageEffects[list.Count];
        var index  = 0;
        foreach (var item in list)
        {
          target[index] = new SpecialStageEffects();
          var dictionarySt = (Dictionary<string, object>)item;
          ParseStruct_SpecialStageEffects_Core(dictionarySt, ref target[index], ref stringBuilder);
          ++index;
        }
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    public static void ParseStructArrayArray_SpecialStageEffects(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref SpecialStageEffects[][] target, ref StringBuilder stringBuilder)
    {
      ParseStructArrayArray_SpecialStageEffects(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Jagged form for special stages; inner items are cast without a key check, as in every jagged
    /// parser here.
    /// </summary>
    public static void ParseStructArrayArray_SpecialStageEffects(Dictionary<string, object> dictionary, string stName, ref SpecialStageEffects[][] target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        var list = (List<object>)dictionary[stName];
        target = new SpecialStageEffects[list.Count][];
        var arrayStIndex  = 0;
        foreach (List<object> arrayItem in list)
        {
          target[arrayStIndex] = new SpecialStageEffects[arrayItem.Count];
          var index  = 0;
          foreach (object item in arrayItem)
          {
            target[arrayStIndex][index] = new SpecialStageEffects();
            var dictionarySt = (Dictionary<string, object>)item;
            ParseStruct_SpecialStageEffects_Core(dictionarySt, ref target[arrayStIndex][index], ref stringBuilder);
            ++index;
          }
          ++arrayStIndex;
        }
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    /// <summary>
    /// Private extension overload that forwards to the medal box core with the helper discarded.
    /// </summary>
    private static void ParseStruct_MedalBoxData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref MedalBoxData target, ref StringBuilder stringBuilder)
    {
      ParseStruct_MedalBoxData_Core(dictionary, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Reads six integer fields of one medal box, all through the integer helper, from the inner
    /// dictionary the caller passes.
    /// </summary>
    private static void ParseStruct_MedalBoxData_Core(Dictionary<string, object> dictionary, ref MedalBoxData target, ref StringBuilder stringBuilder)
    {
			// The two flag fields near the end are read as plain integers, so any meaning given to
			// their values is left to the code that uses the record.
			ServerResponseParseHelper.ParseInt(dictionary, "play_id", ref target.play_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "box_id", ref target.box_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "base_medal_num", ref target.base_medal_num, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "medal_num", ref target.medal_num, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "open_flg", ref target.open_flg, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "open_now_flg", ref target.open_now_flg, ref stringBuilder);
    }
    public static void ParseStruct_MedalBoxData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref MedalBoxData target, ref StringBuilder stringBuilder)
    {
      ParseStruct_MedalBoxData(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Parses one medal box under stName; on a missing key the caller's target is kept and the
    /// error goes to the shared builder.
    /// </summary>
    public static void ParseStruct_MedalBoxData(Dictionary<string, object> dictionary, string stName, ref MedalBoxData target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        target = new MedalBoxData();
        var dictionarySt = (Dictionary<string, object>)dictionary[stName];
        ParseStruct_MedalBoxData_Core(dictionarySt, ref target, ref stringBuilder);
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    public static void ParseStructArray_MedalBoxData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref MedalBoxData[] target, ref StringBuilder stringBuilder)
    {
      ParseStructArray_MedalBoxData(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Flat medal box array; element count and order follow the list exactly.
    /// </summary>
    public static void ParseStructArray_MedalBoxData(Dictionary<string, object> dictionary, string stName, ref MedalBoxData[] target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        var list = (List<object>)dictionary[stName];
        target = new MedalBoxData[list.Count];
        var index  = 0;
        foreach (var item in list)
        {
          target[index] = new MedalBoxData();
          var dictionarySt = (Dictionary<string, object>)item;
          ParseStruct_MedalBoxData_Core(dictionarySt, ref target[index], ref stringBuilder);
          ++index;
        }
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    public static void ParseStructArrayArray_MedalBoxData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref MedalBoxData[][] target, ref StringBuilder stringBuilder)
    {
      ParseStructArrayArray_MedalBoxData(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Jagged medal box array, built row by row from the inner lists.
    /// </summary>
    public static void ParseStructArrayArray_MedalBoxData(Dictionary<string, object> dictionary, string stName, ref MedalBoxData[][] target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        var list = (List<object>)dictionary[stName];
        target = new MedalBoxData[list.Count][];
        var arrayStIndex  = 0;
        foreach (List<object> arrayItem in list)
        {
          target[arrayStIndex] = new MedalBoxData[arrayItem.Count];
          var index  = 0;
          foreach (object item in arrayItem)
          {
            target[arrayStIndex][index] = new MedalBoxData();
            var dictionarySt = (Dictionary<string, object>)item;
            ParseStruct_MedalBoxData_Core(dictionarySt, ref target[arrayStIndex][index], ref stringBuilder);
            ++index;
          }
          ++arrayStIndex;
        }
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    /// <summary>
    /// Private extension overload that forwards to the friend core with the helper discarded.
    /// </summary>
    private static void ParseStruct_FriendData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref FriendData target, ref StringBuilder stringBuilder)
    {
      ParseStruct_FriendData_Core(dictionary, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Reads one friend record, mixing integer, string and long fields from the same dictionary.
    /// </summary>
    private static void ParseStruct_FriendData_Core(Dictionary<string, object> dictionary, ref FriendData target, ref StringBuilder stringBuilder)
    {
			ServerResponseParseHelper.ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "use_character_id", ref target.use_character_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "last_access", ref target.last_access, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "time_till_present", ref target.time_till_present, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "time_till_onedari", ref target.time_till_onedari, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "new_flg", ref target.new_flg, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "invite_id", ref target.invite_id, ref stringBuilder);
			// The score is the only field in these parsers read through the long helper; switching
			// it to the integer helper would not compile against a long field and could not hold
			// scores past the int range.
			ServerResponseParseHelper.ParseLong(dictionary, "score", ref target.score, ref stringBuilder);
    }
    public static void ParseStruct_FriendData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref FriendData target, ref StringBuilder stringBuilder)
    {
      ParseStruct_FriendData(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Parses one friend record under stName with the same replace-then-fill behaviour as the other
    /// single-object parsers.
    /// </summary>
    public static void ParseStruct_FriendData(Dictionary<string, object> dictionary, string stName, ref FriendData target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        target = new FriendData();
        var dictionarySt = (Dictionary<string, object>)dictionary[stName];
        ParseStruct_FriendData_Core(dictionarySt, ref target, ref stringBuilder);
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    public static void ParseStructArray_FriendData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref FriendData[] target, ref StringBuilder stringBuilder)
    {
      ParseStructArray_FriendData(dictionary, stName, ref target, ref stringBuilder);
    }
    public static void ParseStructArray_FriendData(Dictionary<string, object> dictionary, string stName, ref FriendData[] target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        var list = (List<object>)dictionary[stName];
        target = new FriendData[list.Count];
        var index  = 0;
        foreach (var item in list)
        {
          target[index] = new FriendData();
          var dictionarySt = (Dictionary<string, object>)item;
          ParseStruct_FriendData_Core(dictionarySt, ref target[index], ref stringBuilder);
          ++index;
        }
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    public static void ParseStructArrayArray_FriendData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref FriendData[][] target, ref StringBuilder stringBuilder)
    {
      ParseStructArrayArray_FriendData(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Jagged friend array; an exception in a later row leaves earlier rows already filled in the
    /// array the caller now holds.
    /// </summary>
    public static void ParseStructArrayArray_FriendData(Dictionary<string, object> dictionary, string stName, ref FriendData[][] target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        var list = (List<object>)dictionary[stName];
        target = new FriendData[list.Count][];
        var arrayStIndex  = 0;
        foreach (List<object> arrayItem in list)
        {
          target[arrayStIndex] = new FriendData[arrayItem.Count];
          var index  = 0;
          foreach (object item in arrayItem)
          {
            target[arrayStIndex][index] = new FriendData();
            var dictionarySt = (Dictionary<string, object>)item;
            ParseStruct_FriendData_Core(dictionarySt, ref target[arrayStIndex][index], ref stringBuilder);
            ++index;
          }
          ++arrayStIndex;
        }
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    /// <summary>
    /// Private extension overload that forwards to the friend ranking event core with the helper
    /// discarded.
    /// </summary>
    private static void ParseStruct_FriendRankingEventData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref FriendRankingEventData target, ref StringBuilder stringBuilder)
    {
      ParseStruct_FriendRankingEventData_Core(dictionary, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Reads the event's three integers and then its nested clear-level list, so one event object
    /// drives a second level of parsing.
    /// </summary>
    private static void ParseStruct_FriendRankingEventData_Core(Dictionary<string, object> dictionary, ref FriendRankingEventData target, ref StringBuilder stringBuilder)
    {
			ServerResponseParseHelper.ParseInt(dictionary, "is_enable", ref target.is_enable, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "next_clear_point", ref target.next_clear_point, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "point", ref target.point, ref stringBuilder);
			// The nested list is looked up in this event's own dictionary; if "clear_level_list"
			// is missing the line "convert error clear_level_list" is logged and that field keeps
			// whatever the fresh event instance gave it.
			ParseStructArray_FriendRankingEventClearData(dictionary, "clear_level_list", ref target.clear_level_list, ref stringBuilder);
    }
    public static void ParseStruct_FriendRankingEventData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref FriendRankingEventData target, ref StringBuilder stringBuilder)
    {
      ParseStruct_FriendRankingEventData(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Single event parser; because the instance is replaced first, a missing nested list never
    /// leaves the caller's previous clear levels in place.
    /// </summary>
    public static void ParseStruct_FriendRankingEventData(Dictionary<string, object> dictionary, string stName, ref FriendRankingEventData target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        target = new FriendRankingEventData();
        var dictionarySt = (Dictionary<string, object>)dictionary[stName];
        ParseStruct_FriendRankingEventData_Core(dictionarySt, ref target, ref stringBuilder);
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    public static void ParseStructArray_FriendRankingEventData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref FriendRankingEventData[] target, ref StringBuilder stringBuilder)
    {
      ParseStructArray_FriendRankingEventData(dictionary, stName, ref target, ref stringBuilder);
    }
    public static void ParseStructArray_FriendRankingEventData(Dictionary<string, object> dictionary, string stName, ref FriendRankingEventData[] target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        var list = (List<object>)dictionary[stName];
        target = new FriendRankingEventData[list.Count];
        var index  = 0;
        foreach (var item in list)
        {
          target[index] = new FriendRankingEventData();
          var dictionarySt = (Dictionary<string, object>)item;
          ParseStruct_FriendRankingEventData_Core(dictionarySt, ref target[index], ref stringBuilder);
          ++index;
        }
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    public static void ParseStructArrayArray_FriendRankingEventData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref FriendRankingEventData[][] target, ref StringBuilder stringBuilder)
    {
      ParseStructArrayArray_FriendRankingEventData(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Jagged event array; every event in every row runs its own nested clear-level parse, each
    /// writing into the shared builder.
    /// </summary>
    public static void ParseStructArrayArray_FriendRankingEventData(Dictionary<string, object> dictionary, string stName, ref FriendRankingEventData[][] target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        var list = (List<object>)dictionary[stName];
        target = new FriendRankingEventData[list.Count][];
        var arrayStIndex  = 0;
        foreach (List<object> arrayItem in list)
        {
          target[arrayStIndex] = new FriendRankingEventData[arrayItem.Count];
          var index  = 0;
          foreach (object item in arrayItem)
          {
            target[arrayStIndex][index] = new FriendRankingEventData();
            var dictionarySt = (Dictionary<string, object>)item;
            ParseStruct_FriendRankingEventData_Core(dictionarySt, ref target[arrayStIndex][index], ref stringBuilder);
            ++index;
          }
          ++arrayStIndex;
        }
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    /// <summary>
    /// Private extension overload that forwards to the clear-level core with the helper discarded.
    /// </summary>
    private static void ParseStruct_FriendRankingEventClearData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref FriendRankingEventClearData target, ref StringBuilder stringBuilder)
    {
      ParseStruct_FriendRankingEventClearData_Core(dictionary, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Reads one clear level entry, which is what the event core's nested list call builds for each
    /// item.
    /// </summary>
    private static void ParseStruct_FriendRankingEventClearData_Core(Dictionary<string, object> dictionary, ref FriendRankingEventClearData target, ref StringBuilder stringBuilder)
    {
			// All six fields are integers, including the prize type, id and count, so this core
			// never calls the string or long helpers.
			ServerResponseParseHelper.ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "clear_point", ref target.clear_point, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "point", ref target.point, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "prize_type", ref target.prize_type, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "prize_id", ref target.prize_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "prize_num", ref target.prize_num, ref stringBuilder);
    }
    public static void ParseStruct_FriendRankingEventClearData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref FriendRankingEventClearData target, ref StringBuilder stringBuilder)
    {
      ParseStruct_FriendRankingEventClearData(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Single clear level parser, keyed by stName like the others, for callers that hold one entry
    /// on its own.
    /// </summary>
    public static void ParseStruct_FriendRankingEventClearData(Dictionary<string, object> dictionary, string stName, ref FriendRankingEventClearData target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        target = new FriendRankingEventClearData();
        var dictionarySt = (Dictionary<string, object>)dictionary[stName];
        ParseStruct_FriendRankingEventClearData_Core(dictionarySt, ref target, ref stringBuilder);
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    public static void ParseStructArray_FriendRankingEventClearData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref FriendRankingEventClearData[] target, ref StringBuilder stringBuilder)
    {
      ParseStructArray_FriendRankingEventClearData(dictionary, stName, ref target, ref stringBuilder);
    }
    public static void ParseStructArray_FriendRankingEventClearData(Dictionary<string, object> dictionary, string stName, ref FriendRankingEventClearData[] target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        var list = (List<object>)dictionary[stName];
        target = new FriendRankingEventClearData[list.Count];
        var index  = 0;
        foreach (var item in list)
        {
          target[index] = new FriendRankingEventClearData();
          var dictionarySt = (Dictionary<string, object>)item;
          ParseStruct_FriendRankingEventClearData_Core(dictionarySt, ref target[index], ref stringBuilder);
          ++index;
        }
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    public static void ParseStructArrayArray_FriendRankingEventClearData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref FriendRankingEventClearData[][] target, ref StringBuilder stringBuilder)
    {
      ParseStructArrayArray_FriendRankingEventClearData(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Jagged clear level array, following the same row-by-row allocation as the other jagged
    /// parsers.
    /// </summary>
    public static void ParseStructArrayArray_FriendRankingEventClearData(Dictionary<string, object> dictionary, string stName, ref FriendRankingEventClearData[][] target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        var list = (List<object>)dictionary[stName];
        target = new FriendRankingEventClearData[list.Count][];
        var arrayStIndex  = 0;
        foreach (List<object> arrayItem in list)
        {
          target[arrayStIndex] = new FriendRankingEventClearData[arrayItem.Count];
          var index  = 0;
          foreach (object item in arrayItem)
          {
            target[arrayStIndex][index] = new FriendRankingEventClearData();
            var dictionarySt = (Dictionary<string, object>)item;
            ParseStruct_FriendRankingEventClearData_Core(dictionarySt, ref target[arrayStIndex][index], ref stringBuilder);
            ++index;
          }
          ++arrayStIndex;
        }
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    /// <summary>
    /// Private extension overload that forwards to the gacha result core with the helper discarded.
    /// </summary>
    private static void ParseStruct_GachaResultData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref GachaResultData target, ref StringBuilder stringBuilder)
    {
      ParseStruct_GachaResultData_Core(dictionary, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Reads one gacha result, combining plain integers and strings with three nested parses for
    /// skill states, experience bases and the prize.
    /// </summary>
    private static void ParseStruct_GachaResultData_Core(Dictionary<string, object> dictionary, ref GachaResultData target, ref StringBuilder stringBuilder)
    {
			ServerResponseParseHelper.ParseInt(dictionary, "character_id", ref target.character_id, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "new_flg", ref target.new_flg, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "skill_lv", ref target.skill_lv, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "skill_exp", ref target.skill_exp, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "old_skill_lv", ref target.old_skill_lv, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "old_skill_exp", ref target.old_skill_exp, ref stringBuilder);
			// The current and previous skills are read from separate keys into separate fields;
			// each missing key logs its own line, so "skill" and "skill_old" can fail
			// independently.
			ParseStruct_SkillStatus(dictionary, "skill", ref target.skill, ref stringBuilder);
			ParseStruct_SkillStatus(dictionary, "skill_old", ref target.skill_old, ref stringBuilder);
			// The experience base list is parsed as a flat array under its key; an empty list
			// gives a zero-length array with no error line.
			ParseStructArray_SkillExpBase(dictionary, "skill_exp_base_list", ref target.skill_exp_base_list, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "exp_percent", ref target.exp_percent, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "old_exp_percent", ref target.old_exp_percent, ref stringBuilder);
			ServerResponseParseHelper.ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
			// The prize object is parsed before its name and description strings, but each read is
			// keyed, so this order has no effect on the values read.
			ParseStruct_PrizeData(dictionary, "prize", ref target.prize, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "prize_name", ref target.prize_name, ref stringBuilder);
			ServerResponseParseHelper.ParseString(dictionary, "prize_description", ref target.prize_description, ref stringBuilder);
    }
    public static void ParseStruct_GachaResultData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GachaResultData target, ref StringBuilder stringBuilder)
    {
      ParseStruct_GachaResultData(dictionary, stName, ref target, ref stringBuilder);
    }
    /// <summary>
    /// Single gacha result parser; the result is rebuilt from a new instance, so nested fields are
    /// only those found in this response.
    /// </summary>
    public static void ParseStruct_GachaResultData(Dictionary<string, object> dictionary, string stName, ref GachaResultData target, ref StringBuilder stringBuilder)
    {
      if (dictionary.ContainsKey(stName))
      {
        // Replacing target here also resets the nested skill, prize and list fields before the
        // core fills them.
        target = new GachaResultData();
        var dictionarySt = (Dictionary<string, object>)dictionary[stName];
        ParseStruct_GachaResultData_Core(dictionarySt, ref target, ref stringBuilder);
      }
      else
      {
        stringBuilder.AppendLine("convert error " + stName);
      }
    }
    /// <summary>
    /// Extension form of the flat gacha result array parser; the helper is unused.
    /// </summary>
    public static void ParseStructArray_GachaResultData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GachaResultData[] target, ref StringBuilder stringBuilder)
    {
      // Forwards to the static flat array overload, which builds one gacha result per list item.
      ParseStructArray_GachaResultData(dictionary, stName, ref target, ref stringBuilder);
    }
  }
}
