/*
 * Turns nested response dictionaries (string keys mapped to object values) into typed records:
 * RankingTable, WeeklyRankingReset, RivalRankingReset, GameExtension, ReviewStageInfo, OptionVal,
 * BoostData and BannerData. For most types a private Core method copies named fields through
 * ServerResponseParseHelper.ParseInt, ParseLong or ParseString. Public entry points look up one
 * key and build a single record, a one-dimensional array or a jagged two-dimensional array,
 * sending each element through Core. A missing key leaves the target as it was and appends a
 * "convert error" line naming the key to the caller's StringBuilder, so one builder can collect
 * every failure from a whole response. Most public methods also have an extension overload on
 * ServerResponseParseHelper that forwards to a static twin with the same arguments.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Telrorex.Network
{
    using Framework;

    public static partial class ServerResponseParseHelperExtension
    {
        #region RankingTable
        /// <summary>
        /// Fills target with a jagged array of RankingTable read from dictionary[stName], whose
        /// value must be a list of lists of field dictionaries. Example: a value shaped
        /// [[{...},{...}],[{...}]] gives target.Length 2, target[0].Length 2 and target[1].Length
        /// 1. An inner list that is empty yields a zero-length row rather than a null one.
        /// </summary>
        public static void ParseStructArrayArray_RankingTable(Dictionary<string, object> dictionary, String stName, ref RankingTable[][] target, ref StringBuilder stringBuilder)
        {

            // The key is tested first so that an absent key is reported in the builder instead of
            // making the indexer below throw KeyNotFoundException.
            if (dictionary.ContainsKey(stName))
            {
                // The cast throws InvalidCastException unless the stored value is exactly a
                // List<object>, so nested arrays in the input must be held as List<object>.
                List<object> work_list = (List<object>)dictionary[stName];
                // The outer array is newly allocated rather than reused, so whatever target
                // referenced before is dropped once the key is found; its length is the number of
                // rows in the list.
                target = new RankingTable[work_list.Count][];
                int i = 0;
                // The foreach element type casts each row as it is read, so every row must itself
                // be a List<object>. The counter i tracks the row index because foreach supplies
                // none, and rows keep their input order.
                foreach (List<object> work_2 in work_list)
                {
                    // Each row is sized from its own inner list, which is why target is jagged
                    // rather than rectangular; rows of different lengths are kept as they are.
                    target[i] = new RankingTable[work_2.Count];
                    int j = 0;
                    foreach (object work_3 in work_2)
                    {
                        // Core assigns fields through the element, so the slot is filled with a
                        // new instance before the call; a freshly allocated array of a reference
                        // type holds only nulls.
                        target[i][j] = new RankingTable();
                        // Each cell must be a Dictionary<string, object> that holds the record's
                        // fields by name; any other value throws InvalidCastException at this
                        // cast.
                        Dictionary<string, object> work_dict = (Dictionary<string, object>)work_3;

                        // Passing target[i][j] by ref lets Core write straight into the array
                        // slot. If the element type is a value type, this is what keeps the parsed
                        // fields from landing in a discarded copy.
                        ParseStruct_RankingTable_Core(work_dict, ref target[i][j], ref stringBuilder);

                        j++;
                    }

                    i++;
                }
            }
            else
            {
                // Only an absent outer key is reported here; target keeps its earlier value, which
                // is null if the caller never assigned it.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
        #endregion


        #region WeeklyRankingReset
        /// <summary>
        /// Extension form of the Core parser. It forwards to the static overload below so that both
        /// call styles read exactly the same fields.
        /// </summary>
        private static void ParseStruct_WeeklyRankingReset_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref WeeklyRankingReset target, ref StringBuilder stringBuilder)
        {
            ParseStruct_WeeklyRankingReset_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Copies the ten WeeklyRankingReset fields out of one field dictionary, each under its own
        /// key. The calls do not depend on each other, so their order only fixes the order in which
        /// any helper messages reach stringBuilder.
        /// </summary>
        private static void ParseStruct_WeeklyRankingReset_Core(Dictionary<string, object> dictionary, ref WeeklyRankingReset target, ref StringBuilder stringBuilder)
        {
            ServerResponseParseHelper.ParseInt(dictionary, "reset", ref target.reset, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "ranking", ref target.ranking, ref stringBuilder);
            // score and bonus_high_score go through ParseLong while the other keys use ParseInt.
            // Each helper must suit its field's declared type, because a ref argument allows no
            // implicit conversion.
            ServerResponseParseHelper.ParseLong(dictionary, "score", ref target.score, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "reward_type", ref target.reward_type, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "reward_sub", ref target.reward_sub, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "reward_num", ref target.reward_num, ref stringBuilder);
            ServerResponseParseHelper.ParseLong(dictionary, "bonus_high_score", ref target.bonus_high_score, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "bonus_type", ref target.bonus_type, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "bonus_sub", ref target.bonus_sub, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "bonus_num", ref target.bonus_num, ref stringBuilder);
        }
        /// <summary>
        /// Public extension entry point for one WeeklyRankingReset; it forwards to the static
        /// overload with the same arguments.
        /// </summary>
        public static void ParseStruct_WeeklyRankingReset(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref WeeklyRankingReset target, ref StringBuilder stringBuilder)
        {
            ParseStruct_WeeklyRankingReset(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Reads one WeeklyRankingReset stored as a nested dictionary under stName. Example: with
        /// stName "weekly" and a dictionary {"weekly": {"reset": ..., "ranking": ...}}, the inner
        /// dictionary goes to Core and target becomes a new record filled from it.
        /// </summary>
        public static void ParseStruct_WeeklyRankingReset(Dictionary<string, object> dictionary, String stName, ref WeeklyRankingReset target, ref StringBuilder stringBuilder)
        {

            // Without this test, the Dictionary indexer below would throw KeyNotFoundException for
            // an absent key.
            if (dictionary.ContainsKey(stName))
            {
                // The record is replaced only after the key is known to exist, so a failed lookup
                // leaves the caller's earlier value in place.
                target = new WeeklyRankingReset();
                // The nested value must be a Dictionary<string, object>; a list or a scalar stored
                // under stName throws InvalidCastException here.
                Dictionary<string, object> work_dict = (Dictionary<string, object>)dictionary[stName];

                ParseStruct_WeeklyRankingReset_Core(work_dict, ref target, ref stringBuilder);

            }
            else
            {
                // The message is the text "convert error " followed by the key. Every method here
                // uses this format, so the collected text can be searched for the names of absent
                // keys.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension entry point for the array form; it forwards to the static overload below.
        /// </summary>
        public static void ParseStructArray_WeeklyRankingReset(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref WeeklyRankingReset[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_WeeklyRankingReset(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Reads a list of WeeklyRankingReset records in which each list element is one field
        /// dictionary. An empty list yields a zero-length array, not null, so callers can tell it
        /// apart from the missing-key case, where target is left untouched.
        /// </summary>
        public static void ParseStructArray_WeeklyRankingReset(Dictionary<string, object> dictionary, String stName, ref WeeklyRankingReset[] target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                List<object> work_list = (List<object>)dictionary[stName];
                // The array length is taken from the same list that the loop walks, so index i
                // stays in bounds for the whole loop.
                target = new WeeklyRankingReset[work_list.Count];
                int i = 0;
                // Elements are typed as object and cast one at a time below. A malformed element
                // therefore throws partway through, after the earlier slots have already been
                // filled.
                foreach (object work in work_list)
                {
                    target[i] = new WeeklyRankingReset();
                    Dictionary<string, object> hoge = (Dictionary<string, object>)work;
                    // Core receives target[i] by ref so that its writes land in the array slot
                    // itself.
                    ParseStruct_WeeklyRankingReset_Core(hoge, ref target[i], ref stringBuilder);

                    i++;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension entry point for the jagged WeeklyRankingReset form; it forwards unchanged to
        /// the static overload.
        /// </summary>
        public static void ParseStructArrayArray_WeeklyRankingReset(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref WeeklyRankingReset[][] target, ref StringBuilder stringBuilder)
        {
            ParseStructArrayArray_WeeklyRankingReset(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Two-level form for WeeklyRankingReset: the outer list holds rows and each row is a list
        /// of field dictionaries. Example: a value shaped [[], [{...}]] gives a target with two
        /// rows, of lengths 0 and 1.
        /// </summary>
        public static void ParseStructArrayArray_WeeklyRankingReset(Dictionary<string, object> dictionary, String stName, ref WeeklyRankingReset[][] target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                List<object> work_list = (List<object>)dictionary[stName];
                target = new WeeklyRankingReset[work_list.Count][];
                int i = 0;
                // Each row is cast to List<object> by the foreach itself, so a row that is a
                // single dictionary rather than a list throws InvalidCastException.
                foreach (List<object> work_2 in work_list)
                {
                    target[i] = new WeeklyRankingReset[work_2.Count];
                    int j = 0;
                    foreach (object work_3 in work_2)
                    {
                        target[i][j] = new WeeklyRankingReset();
                        Dictionary<string, object> work_dict = (Dictionary<string, object>)work_3;

                        ParseStruct_WeeklyRankingReset_Core(work_dict, ref target[i][j], ref stringBuilder);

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

        #endregion
        #region RivalRankingReset
        /// <summary>
        /// Extension form of the RivalRankingReset Core parser; it forwards to the static overload.
        /// </summary>
        private static void ParseStruct_RivalRankingReset_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref RivalRankingReset target, ref StringBuilder stringBuilder)
        {
            ParseStruct_RivalRankingReset_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Reads six RivalRankingReset fields. They are the first six keys of the weekly Core
        /// parser, without its bonus keys, so a change to a shared key such as reward_type has to
        /// be made in both places.
        /// </summary>
        private static void ParseStruct_RivalRankingReset_Core(Dictionary<string, object> dictionary, ref RivalRankingReset target, ref StringBuilder stringBuilder)
        {
            ServerResponseParseHelper.ParseInt(dictionary, "reset", ref target.reset, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "ranking", ref target.ranking, ref stringBuilder);
            // As in the weekly parser, score is read with ParseLong while the surrounding keys use
            // ParseInt.
            ServerResponseParseHelper.ParseLong(dictionary, "score", ref target.score, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "reward_type", ref target.reward_type, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "reward_sub", ref target.reward_sub, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "reward_num", ref target.reward_num, ref stringBuilder);
        }
        public static void ParseStruct_RivalRankingReset(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref RivalRankingReset target, ref StringBuilder stringBuilder)
        {
            ParseStruct_RivalRankingReset(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Single-record form: target is replaced with a new RivalRankingReset only when stName is
        /// present, and the value under stName must be a field dictionary.
        /// </summary>
        public static void ParseStruct_RivalRankingReset(Dictionary<string, object> dictionary, String stName, ref RivalRankingReset target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                target = new RivalRankingReset();
                Dictionary<string, object> work_dict = (Dictionary<string, object>)dictionary[stName];

                ParseStruct_RivalRankingReset_Core(work_dict, ref target, ref stringBuilder);

            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArray_RivalRankingReset(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref RivalRankingReset[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_RivalRankingReset(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// List form for RivalRankingReset. Output order follows input order, because i advances
        /// once per element in foreach order.
        /// </summary>
        public static void ParseStructArray_RivalRankingReset(Dictionary<string, object> dictionary, String stName, ref RivalRankingReset[] target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                List<object> work_list = (List<object>)dictionary[stName];
                // The array is sized before the loop runs, so an empty list gives a zero-length
                // array and Core is never called.
                target = new RivalRankingReset[work_list.Count];
                int i = 0;
                foreach (object work in work_list)
                {
                    target[i] = new RivalRankingReset();
                    Dictionary<string, object> hoge = (Dictionary<string, object>)work;
                    ParseStruct_RivalRankingReset_Core(hoge, ref target[i], ref stringBuilder);

                    i++;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArrayArray_RivalRankingReset(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref RivalRankingReset[][] target, ref StringBuilder stringBuilder)
        {
            ParseStructArrayArray_RivalRankingReset(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Jagged form for RivalRankingReset, shaped like the other two-level parsers:
        /// target.Length is the outer list count and each row takes its own inner count.
        /// </summary>
        public static void ParseStructArrayArray_RivalRankingReset(Dictionary<string, object> dictionary, String stName, ref RivalRankingReset[][] target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                List<object> work_list = (List<object>)dictionary[stName];
                target = new RivalRankingReset[work_list.Count][];
                int i = 0;
                foreach (List<object> work_2 in work_list)
                {
                    target[i] = new RivalRankingReset[work_2.Count];
                    int j = 0;
                    foreach (object work_3 in work_2)
                    {
                        target[i][j] = new RivalRankingReset();
                        Dictionary<string, object> work_dict = (Dictionary<string, object>)work_3;

                        ParseStruct_RivalRankingReset_Core(work_dict, ref target[i][j], ref stringBuilder);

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

        #endregion
        #region GameExtension
        /// <summary>
        /// Extension form of the GameExtension Core parser; it forwards to the static overload.
        /// </summary>
        private static void ParseStruct_GameExtension_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref GameExtension target, ref StringBuilder stringBuilder)
        {
            ParseStruct_GameExtension_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Reads six GameExtension fields: weekly_high_score and extension_score through ParseLong,
        /// and the cp and three percent keys through ParseInt.
        /// </summary>
        private static void ParseStruct_GameExtension_Core(Dictionary<string, object> dictionary, ref GameExtension target, ref StringBuilder stringBuilder)
        {
            ServerResponseParseHelper.ParseLong(dictionary, "weekly_high_score", ref target.weekly_high_score, ref stringBuilder);
            ServerResponseParseHelper.ParseLong(dictionary, "extension_score", ref target.extension_score, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "extension_cp", ref target.extension_cp, ref stringBuilder);
            // The three percent keys are read as plain ints. Nothing in this method scales them or
            // checks their range before they are stored.
            ServerResponseParseHelper.ParseInt(dictionary, "bonus_score_percent", ref target.bonus_score_percent, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "level_bonus_percent", ref target.level_bonus_percent, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "item_bonus_percent", ref target.item_bonus_percent, ref stringBuilder);
        }
        public static void ParseStruct_GameExtension(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref GameExtension target, ref StringBuilder stringBuilder)
        {
            ParseStruct_GameExtension(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Reads one GameExtension from the nested dictionary under stName; an absent key leaves
        /// target as it was and logs the key.
        /// </summary>
        public static void ParseStruct_GameExtension(Dictionary<string, object> dictionary, String stName, ref GameExtension target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                target = new GameExtension();
                Dictionary<string, object> work_dict = (Dictionary<string, object>)dictionary[stName];

                ParseStruct_GameExtension_Core(work_dict, ref target, ref stringBuilder);

            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArray_GameExtension(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref GameExtension[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_GameExtension(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// List form for GameExtension; each element must be a field dictionary, and an empty list
        /// gives a zero-length array.
        /// </summary>
        public static void ParseStructArray_GameExtension(Dictionary<string, object> dictionary, String stName, ref GameExtension[] target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                List<object> work_list = (List<object>)dictionary[stName];
                target = new GameExtension[work_list.Count];
                int i = 0;
                foreach (object work in work_list)
                {
                    target[i] = new GameExtension();
                    Dictionary<string, object> hoge = (Dictionary<string, object>)work;
                    ParseStruct_GameExtension_Core(hoge, ref target[i], ref stringBuilder);

                    i++;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArrayArray_GameExtension(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref GameExtension[][] target, ref StringBuilder stringBuilder)
        {
            ParseStructArrayArray_GameExtension(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Jagged form for GameExtension. Example: a value shaped [[{...}],[{...},{...}]] gives two
        /// rows, of lengths 1 and 2, each cell parsed by Core.
        /// </summary>
        public static void ParseStructArrayArray_GameExtension(Dictionary<string, object> dictionary, String stName, ref GameExtension[][] target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                List<object> work_list = (List<object>)dictionary[stName];
                target = new GameExtension[work_list.Count][];
                int i = 0;
                foreach (List<object> work_2 in work_list)
                {
                    target[i] = new GameExtension[work_2.Count];
                    int j = 0;
                    foreach (object work_3 in work_2)
                    {
                        target[i][j] = new GameExtension();
                        Dictionary<string, object> work_dict = (Dictionary<string, object>)work_3;

                        ParseStruct_GameExtension_Core(work_dict, ref target[i][j], ref stringBuilder);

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

        #endregion
        #region ReviewStageInfo
        /// <summary>
        /// Extension form of the ReviewStageInfo Core parser; it forwards to the static overload.
        /// </summary>
        private static void ParseStruct_ReviewStageInfo_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref ReviewStageInfo target, ref StringBuilder stringBuilder)
        {
            ParseStruct_ReviewStageInfo_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Reads ReviewStageInfo from one field dictionary: character_id through ParseInt, then
        /// character_name and fairytale_name through ParseString.
        /// </summary>
        private static void ParseStruct_ReviewStageInfo_Core(Dictionary<string, object> dictionary, ref ReviewStageInfo target, ref StringBuilder stringBuilder)
        {
            ServerResponseParseHelper.ParseInt(dictionary, "character_id", ref target.character_id, ref stringBuilder);
            // The two name fields use ParseString, so they need string-typed fields on
            // ReviewStageInfo to be accepted as ref arguments.
            ServerResponseParseHelper.ParseString(dictionary, "character_name", ref target.character_name, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "fairytale_name", ref target.fairytale_name, ref stringBuilder);
        }
        public static void ParseStruct_ReviewStageInfo(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref ReviewStageInfo target, ref StringBuilder stringBuilder)
        {
            ParseStruct_ReviewStageInfo(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Single ReviewStageInfo form; the record is rebuilt only when stName is found, and the
        /// stored value must be a field dictionary.
        /// </summary>
        public static void ParseStruct_ReviewStageInfo(Dictionary<string, object> dictionary, String stName, ref ReviewStageInfo target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                target = new ReviewStageInfo();
                Dictionary<string, object> work_dict = (Dictionary<string, object>)dictionary[stName];

                ParseStruct_ReviewStageInfo_Core(work_dict, ref target, ref stringBuilder);

            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArray_ReviewStageInfo(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref ReviewStageInfo[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_ReviewStageInfo(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// List form for ReviewStageInfo, keeping the input order; each element is cast to a field
        /// dictionary before Core reads it.
        /// </summary>
        public static void ParseStructArray_ReviewStageInfo(Dictionary<string, object> dictionary, String stName, ref ReviewStageInfo[] target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                List<object> work_list = (List<object>)dictionary[stName];
                target = new ReviewStageInfo[work_list.Count];
                int i = 0;
                foreach (object work in work_list)
                {
                    target[i] = new ReviewStageInfo();
                    Dictionary<string, object> hoge = (Dictionary<string, object>)work;
                    ParseStruct_ReviewStageInfo_Core(hoge, ref target[i], ref stringBuilder);

                    i++;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArrayArray_ReviewStageInfo(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref ReviewStageInfo[][] target, ref StringBuilder stringBuilder)
        {
            ParseStructArrayArray_ReviewStageInfo(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Jagged form for ReviewStageInfo: an outer list of rows, each row a list of field
        /// dictionaries, with row lengths kept as they are.
        /// </summary>
        public static void ParseStructArrayArray_ReviewStageInfo(Dictionary<string, object> dictionary, String stName, ref ReviewStageInfo[][] target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                List<object> work_list = (List<object>)dictionary[stName];
                target = new ReviewStageInfo[work_list.Count][];
                int i = 0;
                foreach (List<object> work_2 in work_list)
                {
                    target[i] = new ReviewStageInfo[work_2.Count];
                    int j = 0;
                    foreach (object work_3 in work_2)
                    {
                        target[i][j] = new ReviewStageInfo();
                        Dictionary<string, object> work_dict = (Dictionary<string, object>)work_3;

                        ParseStruct_ReviewStageInfo_Core(work_dict, ref target[i][j], ref stringBuilder);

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

        #endregion
        #region OptionVal
        /// <summary>
        /// Extension form of the OptionVal Core parser; it forwards to the static overload.
        /// </summary>
        private static void ParseStruct_OptionVal_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref OptionVal target, ref StringBuilder stringBuilder)
        {
            ParseStruct_OptionVal_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary>
        /// OptionVal holds just two ints, read from the keys type and val.
        /// </summary>
        private static void ParseStruct_OptionVal_Core(Dictionary<string, object> dictionary, ref OptionVal target, ref StringBuilder stringBuilder)
        {
            ServerResponseParseHelper.ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "val", ref target.val, ref stringBuilder);
        }
        public static void ParseStruct_OptionVal(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref OptionVal target, ref StringBuilder stringBuilder)
        {
            ParseStruct_OptionVal(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Single OptionVal form; the nested dictionary under stName is handed to Core after target
        /// is replaced with a new instance.
        /// </summary>
        public static void ParseStruct_OptionVal(Dictionary<string, object> dictionary, String stName, ref OptionVal target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                target = new OptionVal();
                Dictionary<string, object> work_dict = (Dictionary<string, object>)dictionary[stName];

                ParseStruct_OptionVal_Core(work_dict, ref target, ref stringBuilder);

            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArray_OptionVal(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref OptionVal[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_OptionVal(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// List form for OptionVal. Example: a value shaped [{"type": ..., "val": ...}, {...}]
        /// yields an array of two records in the same order.
        /// </summary>
        public static void ParseStructArray_OptionVal(Dictionary<string, object> dictionary, String stName, ref OptionVal[] target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                List<object> work_list = (List<object>)dictionary[stName];
                target = new OptionVal[work_list.Count];
                int i = 0;
                foreach (object work in work_list)
                {
                    target[i] = new OptionVal();
                    Dictionary<string, object> hoge = (Dictionary<string, object>)work;
                    ParseStruct_OptionVal_Core(hoge, ref target[i], ref stringBuilder);

                    i++;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArrayArray_OptionVal(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref OptionVal[][] target, ref StringBuilder stringBuilder)
        {
            ParseStructArrayArray_OptionVal(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Jagged form for OptionVal; each row is sized from its own inner list before its cells
        /// are parsed.
        /// </summary>
        public static void ParseStructArrayArray_OptionVal(Dictionary<string, object> dictionary, String stName, ref OptionVal[][] target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                List<object> work_list = (List<object>)dictionary[stName];
                target = new OptionVal[work_list.Count][];
                int i = 0;
                foreach (List<object> work_2 in work_list)
                {
                    target[i] = new OptionVal[work_2.Count];
                    int j = 0;
                    foreach (object work_3 in work_2)
                    {
                        target[i][j] = new OptionVal();
                        Dictionary<string, object> work_dict = (Dictionary<string, object>)work_3;

                        ParseStruct_OptionVal_Core(work_dict, ref target[i][j], ref stringBuilder);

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

        #endregion
        #region BoostData
        /// <summary>
        /// Extension form of the BoostData Core parser; it forwards to the static overload.
        /// </summary>
        private static void ParseStruct_BoostData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref BoostData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_BoostData_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary>
        /// BoostData holds two ints, enable and remain_time. enable is read with ParseInt rather
        /// than a bool parser, so it is stored as an integer.
        /// </summary>
        private static void ParseStruct_BoostData_Core(Dictionary<string, object> dictionary, ref BoostData target, ref StringBuilder stringBuilder)
        {
            ServerResponseParseHelper.ParseInt(dictionary, "enable", ref target.enable, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "remain_time", ref target.remain_time, ref stringBuilder);
        }
        public static void ParseStruct_BoostData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref BoostData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_BoostData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Single BoostData form; an absent key keeps the earlier target and appends the key to the
        /// error text.
        /// </summary>
        public static void ParseStruct_BoostData(Dictionary<string, object> dictionary, String stName, ref BoostData target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                target = new BoostData();
                Dictionary<string, object> work_dict = (Dictionary<string, object>)dictionary[stName];

                ParseStruct_BoostData_Core(work_dict, ref target, ref stringBuilder);

            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArray_BoostData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref BoostData[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_BoostData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// List form for BoostData; an empty list gives a zero-length array, and a non-dictionary
        /// element throws InvalidCastException.
        /// </summary>
        public static void ParseStructArray_BoostData(Dictionary<string, object> dictionary, String stName, ref BoostData[] target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                List<object> work_list = (List<object>)dictionary[stName];
                target = new BoostData[work_list.Count];
                int i = 0;
                foreach (object work in work_list)
                {
                    target[i] = new BoostData();
                    Dictionary<string, object> hoge = (Dictionary<string, object>)work;
                    ParseStruct_BoostData_Core(hoge, ref target[i], ref stringBuilder);

                    i++;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArrayArray_BoostData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref BoostData[][] target, ref StringBuilder stringBuilder)
        {
            ParseStructArrayArray_BoostData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Jagged form for BoostData, built row by row with each row sized from its own inner list.
        /// </summary>
        public static void ParseStructArrayArray_BoostData(Dictionary<string, object> dictionary, String stName, ref BoostData[][] target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                List<object> work_list = (List<object>)dictionary[stName];
                target = new BoostData[work_list.Count][];
                int i = 0;
                foreach (List<object> work_2 in work_list)
                {
                    target[i] = new BoostData[work_2.Count];
                    int j = 0;
                    foreach (object work_3 in work_2)
                    {
                        target[i][j] = new BoostData();
                        Dictionary<string, object> work_dict = (Dictionary<string, object>)work_3;

                        ParseStruct_BoostData_Core(work_dict, ref target[i][j], ref stringBuilder);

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

        #endregion
        #region BannerData
        /// <summary>
        /// Extension form of the BannerData Core parser; it forwards to the static overload.
        /// </summary>
        private static void ParseStruct_BannerData_Core(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref BannerData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_BannerData_Core(dictionary, ref target, ref stringBuilder);
        }
        /// <summary>
        /// BannerData mixes field types: path and param are read with ParseString, and type and
        /// action with ParseInt.
        /// </summary>
        private static void ParseStruct_BannerData_Core(Dictionary<string, object> dictionary, ref BannerData target, ref StringBuilder stringBuilder)
        {
            // Keys are looked up by these exact strings, so renaming one here changes which entry
            // of the field dictionary fills the field.
            ServerResponseParseHelper.ParseString(dictionary, "path", ref target.path, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
            ServerResponseParseHelper.ParseInt(dictionary, "action", ref target.action, ref stringBuilder);
            ServerResponseParseHelper.ParseString(dictionary, "param", ref target.param, ref stringBuilder);
        }
        public static void ParseStruct_BannerData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref BannerData target, ref StringBuilder stringBuilder)
        {
            ParseStruct_BannerData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// Single BannerData form; target is replaced with a new BannerData only when stName is
        /// present, and is then filled from the nested dictionary.
        /// </summary>
        public static void ParseStruct_BannerData(Dictionary<string, object> dictionary, String stName, ref BannerData target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                target = new BannerData();
                Dictionary<string, object> work_dict = (Dictionary<string, object>)dictionary[stName];

                ParseStruct_BannerData_Core(work_dict, ref target, ref stringBuilder);

            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        public static void ParseStructArray_BannerData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref BannerData[] target, ref StringBuilder stringBuilder)
        {
            ParseStructArray_BannerData(dictionary, stName, ref target, ref stringBuilder);
        }
        /// <summary>
        /// List form for BannerData; output order follows the input list, and any messages from
        /// Core for all elements gather in the one builder.
        /// </summary>
        public static void ParseStructArray_BannerData(Dictionary<string, object> dictionary, String stName, ref BannerData[] target, ref StringBuilder stringBuilder)
        {

            if (dictionary.ContainsKey(stName))
            {
                List<object> work_list = (List<object>)dictionary[stName];
                target = new BannerData[work_list.Count];
                int i = 0;
                foreach (object work in work_list)
                {
                    target[i] = new BannerData();
                    Dictionary<string, object> hoge = (Dictionary<string, object>)work;
                    ParseStruct_BannerData_Core(hoge, ref target[i], ref stringBuilder);

                    i++;
                }
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension entry point for the jagged BannerData form; like the other extension wrappers,
        /// it passes its arguments unchanged to the static overload of the same name.
        /// </summary>
        public static void ParseStructArrayArray_BannerData(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, String stName, ref BannerData[][] target, ref StringBuilder stringBuilder)
        {
            ParseStructArrayArray_BannerData(dictionary, stName, ref target, ref stringBuilder);
        }
        #endregion
    }
}
