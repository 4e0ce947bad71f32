/*
 * Turns nested Dictionary<string, object> and List<object> trees from a server response into typed
 * game records: score, play statistics, player rank, character level, character score, puzzle item
 * and ranking table. The _Core methods copy named fields out of one dictionary by calling the
 * Framework.ServerResponseParseHelper field parsers. The public ParseStruct_, ParseStructArray_
 * and ParseStructArrayArray_ methods look up a key and cast its value to a dictionary, a list or a
 * list of lists. They then run a _Core method on each element. Most entry points also have an
 * extension overload on ServerResponseParseHelper that forwards its arguments unchanged. A missing
 * key appends a "convert error" line to the shared StringBuilder instead of throwing.
 */
using System.Collections.Generic;

namespace Telrorex.Network
{
    public static partial class ServerResponseParseHelperExtension
    {
        #region ScoreData

        /// <summary>
        /// Reads stName as a list of lists of dictionaries and builds a jagged array whose row
        /// lengths follow the inner lists. For [[a, b], [c]], value gets 2 rows of lengths 2 and 1,
        /// and ParseStruct_ScoreData_Core fills each cell from its own dictionary. An empty outer
        /// list yields a zero-length array, not null.
        /// </summary>
        public static void ParseStructArrayArray_ScoreData(Dictionary<string, object> dictionary, string stName, ref ScoreData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A missing key does not throw. One "convert error" line naming stName is appended and
            // target keeps whatever it held before, so callers must read stringBuilder to learn
            // that nothing was parsed.
            if (dictionary.ContainsKey(stName))
            {
                // This is a direct cast, so a value of any other runtime type, such as a single
                // dictionary where a list of lists was expected, throws InvalidCastException
                // instead of being logged.
                var scoreData2 = (List<object>)dictionary[stName];
                var value = new ScoreData[scoreData2.Count][];
                int i = 0;
                // The declared type of the foreach variable makes each outer element an explicit
                // cast to List<object>. A null row gets through that cast and then fails on
                // data2.Count.
                foreach (List<object> data2 in scoreData2)
                {
                    value[i] = new ScoreData[data2.Count];
                    int j = 0;
                    foreach (var data in data2)
                    {
                        // The new instance is stored in the cell first, and the _Core call then
                        // fills it in place through a ref to this array element.
                        value[i][j] = new ScoreData();
                        var dict2 = (Dictionary<string, object>)data;
                        ParseStruct_ScoreData_Core(dict2, ref value[i][j], ref stringBuilder);
                        ++j;
                    }
                    ++i;
                }
                // The whole result is built in a local and assigned only after every cell is
                // parsed. An exception thrown partway through therefore propagates and leaves
                // target untouched, never half-filled.
                target = value;
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        #endregion ScoreData

        #region GamePlayData

        /// <summary>
        /// This private extension form of the _Core parser can only be reached from inside this
        /// class. It passes its arguments straight to the static overload below.
        /// </summary>
        private static void ParseStruct_GamePlayData_Core(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref GamePlayData target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStruct_GamePlayData_Core(dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Fills the eight GamePlayData counters from one flat dictionary. Each key string is
        /// written out separately from the field it fills, so renaming a field in code does not
        /// change which server key is read. The same stringBuilder is handed to every field parser,
        /// so any lines they add land in the caller's log in this call order.
        /// </summary>
        private static void ParseStruct_GamePlayData_Core(Dictionary<string, object> dictionary, ref GamePlayData target, ref System.Text.StringBuilder stringBuilder)
        {
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "max_comboo", ref target.max_comboo, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "miss_match", ref target.miss_match, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "fever", ref target.fever, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "use_skill", ref target.use_skill, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "sp_match", ref target.sp_match, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "user_timeplus", ref target.user_timeplus, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "use_magnet", ref target.use_magnet, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "use_pinball", ref target.use_pinball, ref stringBuilder);
        }

        /// <summary>
        /// Extension form for callers that hold a ServerResponseParseHelper. Every argument except
        /// the helper goes on to the static overload unchanged.
        /// </summary>
        public static void ParseStruct_GamePlayData(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GamePlayData target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStruct_GamePlayData(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Expects the value under stName to be a nested dictionary that holds the GamePlayData
        /// keys, one level below the dictionary passed in.
        /// </summary>
        public static void ParseStruct_GamePlayData(Dictionary<string, object> dictionary, string stName, ref GamePlayData target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                // target is replaced before the cast on the next line. If the value is not a
                // dictionary, the InvalidCastException leaves target holding this fresh instance
                // rather than its earlier contents.
                target = new GamePlayData();
                var dict = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_GamePlayData_Core(dict, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension wrapper for the one-dimensional GamePlayData parser. It adds no behaviour of
        /// its own.
        /// </summary>
        public static void ParseStructArray_GamePlayData(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GamePlayData[] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArray_GamePlayData(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Expects stName to hold a list of dictionaries. The output has one element per list
        /// entry, in list order, so a list of three dictionaries gives a three-element array with
        /// value[2] built from the third.
        /// </summary>
        public static void ParseStructArray_GamePlayData(Dictionary<string, object> dictionary, string stName, ref GamePlayData[] target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var scoreData2 = (List<object>)dictionary[stName];
                var value = new GamePlayData[scoreData2.Count];
                int i = 0;
                foreach (var data in scoreData2)
                {
                    // Each slot gets a new instance before _Core writes into it by ref, so the
                    // fields are filled in the array element itself.
                    value[i] = new GamePlayData();
                    var dict2 = (Dictionary<string, object>)data;
                    ParseStruct_GamePlayData_Core(dict2, ref value[i], ref stringBuilder);
                    // i advances only after an element is parsed, which keeps value[i] aligned
                    // with list position i. A non-dictionary entry throws at the cast above and
                    // abandons the whole array.
                    ++i;
                }
                // Publishing the array only here means target never receives a partly built array.
                // A missing key leaves an earlier array in place rather than clearing it.
                target = value;
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension wrapper over the jagged GamePlayData parser.
        /// </summary>
        public static void ParseStructArrayArray_GamePlayData(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GamePlayData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArrayArray_GamePlayData(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Same two-level walk as the ScoreData version, so each inner list must itself hold
        /// dictionaries. An empty inner list gives an empty row, not a null one.
        /// </summary>
        public static void ParseStructArrayArray_GamePlayData(Dictionary<string, object> dictionary, string stName, ref GamePlayData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var scoreData2 = (List<object>)dictionary[stName];
                var value = new GamePlayData[scoreData2.Count][];
                int i = 0;
                foreach (List<object> data2 in scoreData2)
                {
                    // Row lengths come from each inner list separately, so rows may differ in
                    // length and code reading the result must check value[i].Length per row.
                    value[i] = new GamePlayData[data2.Count];
                    int j = 0;
                    foreach (var data in data2)
                    {
                        value[i][j] = new GamePlayData();
                        var dict2 = (Dictionary<string, object>)data;
                        ParseStruct_GamePlayData_Core(dict2, ref value[i][j], ref stringBuilder);
                        ++j;
                    }
                    ++i;
                }
                target = value;
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        #endregion GamePlayData

        #region PlayerRank

        /// <summary>
        /// Private extension overload that only forwards to the static PlayerRank field parser.
        /// </summary>
        private static void ParseStruct_PlayerRank_Core(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref PlayerRank target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStruct_PlayerRank_Core(dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Reads nine ints: the before_ and after_ values of rank, exp, need_exp and total_exp,
        /// plus a separate exp. No relation between the before and after values is checked here;
        /// each is copied as received.
        /// </summary>
        private static void ParseStruct_PlayerRank_Core(Dictionary<string, object> dictionary, ref PlayerRank target, ref System.Text.StringBuilder stringBuilder)
        {
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "before_rank", ref target.before_rank, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "before_exp", ref target.before_exp, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "before_need_exp", ref target.before_need_exp, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "before_total_exp", ref target.before_total_exp, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "after_rank", ref target.after_rank, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "after_exp", ref target.after_exp, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "after_need_exp", ref target.after_need_exp, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "after_total_exp", ref target.after_total_exp, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "exp", ref target.exp, ref stringBuilder);
        }

        /// <summary>
        /// Extension entry point for a single PlayerRank that forwards to the static overload.
        /// </summary>
        public static void ParseStruct_PlayerRank(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PlayerRank target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStruct_PlayerRank(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// A present key whose value is not a dictionary throws InvalidCastException. Only an
        /// absent key is turned into a "convert error" line.
        /// </summary>
        public static void ParseStruct_PlayerRank(Dictionary<string, object> dictionary, string stName, ref PlayerRank target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                // The new instance is assigned before the lookup cast, so a failing cast still
                // discards whatever target held.
                target = new PlayerRank();
                var dict = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_PlayerRank_Core(dict, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension entry point for a PlayerRank list.
        /// </summary>
        public static void ParseStructArray_PlayerRank(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PlayerRank[] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArray_PlayerRank(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Converts a list of PlayerRank dictionaries element by element. The array length equals
        /// the list count exactly, so an empty list produces a zero-length array.
        /// </summary>
        public static void ParseStructArray_PlayerRank(Dictionary<string, object> dictionary, string stName, ref PlayerRank[] target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var scoreData2 = (List<object>)dictionary[stName];
                var value = new PlayerRank[scoreData2.Count];
                int i = 0;
                foreach (var data in scoreData2)
                {
                    value[i] = new PlayerRank();
                    var dict2 = (Dictionary<string, object>)data;
                    ParseStruct_PlayerRank_Core(dict2, ref value[i], ref stringBuilder);
                    ++i;
                }
                // Assigned only after every element parsed, so an exception from any element
                // leaves the previous target in place.
                target = value;
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension entry point for a list of PlayerRank lists.
        /// </summary>
        public static void ParseStructArrayArray_PlayerRank(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PlayerRank[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArrayArray_PlayerRank(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Builds a jagged PlayerRank array. For [[r1], [], [r2, r3]], value has three rows of
        /// lengths 1, 0 and 2.
        /// </summary>
        public static void ParseStructArrayArray_PlayerRank(Dictionary<string, object> dictionary, string stName, ref PlayerRank[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var scoreData2 = (List<object>)dictionary[stName];
                var value = new PlayerRank[scoreData2.Count][];
                int i = 0;
                foreach (List<object> data2 in scoreData2)
                {
                    value[i] = new PlayerRank[data2.Count];
                    int j = 0;
                    foreach (var data in data2)
                    {
                        value[i][j] = new PlayerRank();
                        var dict2 = (Dictionary<string, object>)data;
                        ParseStruct_PlayerRank_Core(dict2, ref value[i][j], ref stringBuilder);
                        ++j;
                    }
                    ++i;
                }
                target = value;
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        #endregion PlayerRank

        #region CharacterLevel

        /// <summary>
        /// Private forwarding overload for the CharacterLevel field parser.
        /// </summary>
        private static void ParseStruct_CharacterLevel_Core(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CharacterLevel target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStruct_CharacterLevel_Core(dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Reads fifteen int fields, then the nested level_cap, then two more ints. Every call
        /// reads its own key from the same dictionary, so changing the order changes only the order
        /// of any lines they add to stringBuilder, not the values parsed.
        /// </summary>
        private static void ParseStruct_CharacterLevel_Core(Dictionary<string, object> dictionary, ref CharacterLevel target, ref System.Text.StringBuilder stringBuilder)
        {
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "character_id", ref target.character_id, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "possess", ref target.possess, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "select", ref target.select, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "erase", ref target.erase, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "before_level", ref target.before_level, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "before_exp", ref target.before_exp, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "before_need_exp", ref target.before_need_exp, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "before_score", ref target.before_score, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "before_total_exp", ref target.before_total_exp, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "after_level", ref target.after_level, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "after_exp", ref target.after_exp, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "after_need_exp", ref target.after_need_exp, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "after_score", ref target.after_score, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "after_total_exp", ref target.after_total_exp, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "max_level", ref target.max_level, ref stringBuilder);

            // level_cap is not a plain int. It is handed the whole dictionary plus its key, the
            // same calling shape as the ParseStruct_ methods here, which look the key up
            // themselves and parse the nested value into the field.
            ParseStruct_CharaLevelCap(dictionary, "level_cap", ref target.level_cap, ref stringBuilder);

            Framework.ServerResponseParseHelper.ParseInt(dictionary, "cast_exp_up", ref target.cast_exp_up, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "piece_score_up", ref target.piece_score_up, ref stringBuilder);
        }

        /// <summary>
        /// Extension entry point for a single CharacterLevel.
        /// </summary>
        public static void ParseStruct_CharacterLevel(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterLevel target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStruct_CharacterLevel(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// The value under stName must be a dictionary. Its own "level_cap" entry is then parsed
        /// one level deeper during the _Core call.
        /// </summary>
        public static void ParseStruct_CharacterLevel(Dictionary<string, object> dictionary, string stName, ref CharacterLevel target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                // A fresh CharacterLevel replaces target before any field is read, so values left
                // from an earlier parse into the same target are not reused by this step.
                target = new CharacterLevel();
                var dict = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_CharacterLevel_Core(dict, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension entry point for a CharacterLevel list.
        /// </summary>
        public static void ParseStructArray_CharacterLevel(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterLevel[] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArray_CharacterLevel(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// One CharacterLevel per list entry, each with its nested level_cap parsed from that
        /// entry's dictionary.
        /// </summary>
        public static void ParseStructArray_CharacterLevel(Dictionary<string, object> dictionary, string stName, ref CharacterLevel[] target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var scoreData2 = (List<object>)dictionary[stName];
                var value = new CharacterLevel[scoreData2.Count];
                int i = 0;
                foreach (var data in scoreData2)
                {
                    value[i] = new CharacterLevel();
                    var dict2 = (Dictionary<string, object>)data;
                    ParseStruct_CharacterLevel_Core(dict2, ref value[i], ref stringBuilder);
                    ++i;
                }
                target = value;
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension entry point for a list of CharacterLevel lists.
        /// </summary>
        public static void ParseStructArrayArray_CharacterLevel(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterLevel[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArrayArray_CharacterLevel(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Two-level walk over lists of CharacterLevel dictionaries. Any non-list row or
        /// non-dictionary cell throws and leaves target unchanged, because assignment happens only
        /// after the loops finish.
        /// </summary>
        public static void ParseStructArrayArray_CharacterLevel(Dictionary<string, object> dictionary, string stName, ref CharacterLevel[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var scoreData2 = (List<object>)dictionary[stName];
                var value = new CharacterLevel[scoreData2.Count][];
                int i = 0;
                foreach (List<object> data2 in scoreData2)
                {
                    value[i] = new CharacterLevel[data2.Count];
                    int j = 0;
                    foreach (var data in data2)
                    {
                        value[i][j] = new CharacterLevel();
                        var dict2 = (Dictionary<string, object>)data;
                        ParseStruct_CharacterLevel_Core(dict2, ref value[i][j], ref stringBuilder);
                        ++j;
                    }
                    ++i;
                }
                target = value;
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        #endregion CharacterLevel

        #region CharacterScoreData

        /// <summary>
        /// Private forwarding overload for the CharacterScoreData field parser.
        /// </summary>
        private static void ParseStruct_CharacterScoreData_Core(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CharacterScoreData target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStruct_CharacterScoreData_Core(dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Four int fields read from one dictionary: character_id, score, max_score and sprite_id.
        /// Each is copied as received, with no check that score stays within max_score.
        /// </summary>
        private static void ParseStruct_CharacterScoreData_Core(Dictionary<string, object> dictionary, ref CharacterScoreData target, ref System.Text.StringBuilder stringBuilder)
        {
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "character_id", ref target.character_id, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "score", ref target.score, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "max_score", ref target.max_score, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "sprite_id", ref target.sprite_id, ref stringBuilder);
        }

        /// <summary>
        /// Extension entry point for a single CharacterScoreData.
        /// </summary>
        public static void ParseStruct_CharacterScoreData(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterScoreData target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStruct_CharacterScoreData(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Absent key: one log line and no change to target. Present key: target is always replaced
        /// with a new instance, then filled.
        /// </summary>
        public static void ParseStruct_CharacterScoreData(Dictionary<string, object> dictionary, string stName, ref CharacterScoreData target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                target = new CharacterScoreData();
                var dict = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_CharacterScoreData_Core(dict, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension entry point for a CharacterScoreData list.
        /// </summary>
        public static void ParseStructArray_CharacterScoreData(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterScoreData[] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArray_CharacterScoreData(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Element i of the result comes from entry i of the list, so list order from the server is
        /// kept.
        /// </summary>
        public static void ParseStructArray_CharacterScoreData(Dictionary<string, object> dictionary, string stName, ref CharacterScoreData[] target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var scoreData2 = (List<object>)dictionary[stName];
                var value = new CharacterScoreData[scoreData2.Count];
                int i = 0;
                foreach (var data in scoreData2)
                {
                    value[i] = new CharacterScoreData();
                    var dict2 = (Dictionary<string, object>)data;
                    ParseStruct_CharacterScoreData_Core(dict2, ref value[i], ref stringBuilder);
                    ++i;
                }
                target = value;
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension entry point for a list of CharacterScoreData lists.
        /// </summary>
        public static void ParseStructArrayArray_CharacterScoreData(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CharacterScoreData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArrayArray_CharacterScoreData(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Produces CharacterScoreData[][] whose outer length is the outer list count and whose row
        /// lengths are the inner list counts.
        /// </summary>
        public static void ParseStructArrayArray_CharacterScoreData(Dictionary<string, object> dictionary, string stName, ref CharacterScoreData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var scoreData2 = (List<object>)dictionary[stName];
                var value = new CharacterScoreData[scoreData2.Count][];
                int i = 0;
                foreach (List<object> data2 in scoreData2)
                {
                    value[i] = new CharacterScoreData[data2.Count];
                    int j = 0;
                    foreach (var data in data2)
                    {
                        value[i][j] = new CharacterScoreData();
                        var dict2 = (Dictionary<string, object>)data;
                        ParseStruct_CharacterScoreData_Core(dict2, ref value[i][j], ref stringBuilder);
                        ++j;
                    }
                    ++i;
                }
                target = value;
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        #endregion CharacterScoreData

        #region PuzzleItemData

        /// <summary>
        /// Private forwarding overload for the PuzzleItemData field parser.
        /// </summary>
        private static void ParseStruct_PuzzleItemData_Core(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref PuzzleItemData target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStruct_PuzzleItemData_Core(dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Six int fields go through ParseInt, and name and description go through ParseString. A
        /// field's declared type must match the parser used, since the ref argument requires an
        /// exact type.
        /// </summary>
        private static void ParseStruct_PuzzleItemData_Core(Dictionary<string, object> dictionary, ref PuzzleItemData target, ref System.Text.StringBuilder stringBuilder)
        {
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "base_puzzle_item_id", ref target.base_puzzle_item_id, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "puzzle_item_id", ref target.puzzle_item_id, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "default_price", ref target.default_price, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "sale_flg", ref target.sale_flg, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "have_free_ticket_num", ref target.have_free_ticket_num, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "name", ref target.name, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseString(dictionary, "description", ref target.description, ref stringBuilder);
        }

        /// <summary>
        /// Extension entry point for a single PuzzleItemData.
        /// </summary>
        public static void ParseStruct_PuzzleItemData(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PuzzleItemData target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStruct_PuzzleItemData(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Looks up stName, replaces target with a new PuzzleItemData and fills it from the nested
        /// dictionary. An absent key only logs.
        /// </summary>
        public static void ParseStruct_PuzzleItemData(Dictionary<string, object> dictionary, string stName, ref PuzzleItemData target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                target = new PuzzleItemData();
                var dict = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_PuzzleItemData_Core(dict, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension entry point for a PuzzleItemData list.
        /// </summary>
        public static void ParseStructArray_PuzzleItemData(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PuzzleItemData[] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArray_PuzzleItemData(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Converts each dictionary in the list into a PuzzleItemData at the same index.
        /// </summary>
        public static void ParseStructArray_PuzzleItemData(Dictionary<string, object> dictionary, string stName, ref PuzzleItemData[] target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var scoreData2 = (List<object>)dictionary[stName];
                var value = new PuzzleItemData[scoreData2.Count];
                int i = 0;
                foreach (var data in scoreData2)
                {
                    value[i] = new PuzzleItemData();
                    var dict2 = (Dictionary<string, object>)data;
                    ParseStruct_PuzzleItemData_Core(dict2, ref value[i], ref stringBuilder);
                    ++i;
                }
                target = value;
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension entry point for a list of PuzzleItemData lists.
        /// </summary>
        public static void ParseStructArrayArray_PuzzleItemData(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref PuzzleItemData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArrayArray_PuzzleItemData(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Jagged PuzzleItemData parse. For [[x, y]], value has one row of two items, filled from x
        /// and y in that order.
        /// </summary>
        public static void ParseStructArrayArray_PuzzleItemData(Dictionary<string, object> dictionary, string stName, ref PuzzleItemData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var scoreData2 = (List<object>)dictionary[stName];
                var value = new PuzzleItemData[scoreData2.Count][];
                int i = 0;
                foreach (List<object> data2 in scoreData2)
                {
                    value[i] = new PuzzleItemData[data2.Count];
                    int j = 0;
                    foreach (var data in data2)
                    {
                        value[i][j] = new PuzzleItemData();
                        var dict2 = (Dictionary<string, object>)data;
                        ParseStruct_PuzzleItemData_Core(dict2, ref value[i][j], ref stringBuilder);
                        ++j;
                    }
                    ++i;
                }
                target = value;
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        #endregion PuzzleItemData

        #region RankingTable

        /// <summary>
        /// Private forwarding overload for the RankingTable field parser.
        /// </summary>
        private static void ParseStruct_RankingTable_Core(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref RankingTable target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStruct_RankingTable_Core(dictionary, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Score values use the long parsers (high_score, before_score and the ranking_tbl_score
        /// array), while rankings, indexes and ids use the int ones. Switching a field between int
        /// and long means switching its parser call too, or the ref argument will not compile.
        /// </summary>
        private static void ParseStruct_RankingTable_Core(Dictionary<string, object> dictionary, ref RankingTable target, ref System.Text.StringBuilder stringBuilder)
        {
            Framework.ServerResponseParseHelper.ParseLong(dictionary, "high_score", ref target.high_score, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseLong(dictionary, "before_score", ref target.before_score, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "before_ranking", ref target.before_ranking, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "now_ranking", ref target.now_ranking, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "user_index", ref target.user_index, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseInt(dictionary, "before_index", ref target.before_index, ref stringBuilder);
            // The seven ranking_tbl_ arrays are each parsed on their own, and nothing here checks
            // that their lengths match. Code that reads them together by position must allow for
            // differing lengths.
            Framework.ServerResponseParseHelper.ParseIntArray(dictionary, "ranking_tbl_user_id", ref target.ranking_tbl_user_id, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseLongArray(dictionary, "ranking_tbl_score", ref target.ranking_tbl_score, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseIntArray(dictionary, "ranking_tbl_ranking", ref target.ranking_tbl_ranking, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseStringArray(dictionary, "ranking_tbl_name", ref target.ranking_tbl_name, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseIntArray(dictionary, "ranking_tbl_use_character_id", ref target.ranking_tbl_use_character_id, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseIntArray(dictionary, "ranking_tbl_set_award_id", ref target.ranking_tbl_set_award_id, ref stringBuilder);
            Framework.ServerResponseParseHelper.ParseIntArray(dictionary, "ranking_tbl_time_till_present", ref target.ranking_tbl_time_till_present, ref stringBuilder);
        }

        /// <summary>
        /// Extension entry point for a single RankingTable.
        /// </summary>
        public static void ParseStruct_RankingTable(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref RankingTable target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStruct_RankingTable(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Expects stName to map to one dictionary holding the scalar ranking fields and all
        /// ranking_tbl_ arrays at the same level.
        /// </summary>
        public static void ParseStruct_RankingTable(Dictionary<string, object> dictionary, string stName, ref RankingTable target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                // Created before the cast below, so a value that is not a dictionary still leaves
                // target replaced by this empty instance when the exception escapes.
                target = new RankingTable();
                var dict = (Dictionary<string, object>)dictionary[stName];
                ParseStruct_RankingTable_Core(dict, ref target, ref stringBuilder);
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension entry point for a RankingTable list.
        /// </summary>
        public static void ParseStructArray_RankingTable(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref RankingTable[] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArray_RankingTable(dictionary, stName, ref target, ref stringBuilder);
        }

        /// <summary>
        /// Each list entry becomes one RankingTable with its own independent set of ranking_tbl_
        /// arrays.
        /// </summary>
        public static void ParseStructArray_RankingTable(Dictionary<string, object> dictionary, string stName, ref RankingTable[] target, ref System.Text.StringBuilder stringBuilder)
        {
            if (dictionary.ContainsKey(stName))
            {
                var scoreData2 = (List<object>)dictionary[stName];
                var value = new RankingTable[scoreData2.Count];
                int i = 0;
                foreach (var data in scoreData2)
                {
                    value[i] = new RankingTable();
                    var dict2 = (Dictionary<string, object>)data;
                    ParseStruct_RankingTable_Core(dict2, ref value[i], ref stringBuilder);
                    ++i;
                }
                // target changes only once the loop completes, so a failed element never exposes a
                // partly filled array.
                target = value;
            }
            else
            {
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// Extension form of the jagged RankingTable parser. It forwards to the static overload
        /// with the same parameters.
        /// </summary>
        public static void ParseStructArrayArray_RankingTable(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref RankingTable[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            ParseStructArrayArray_RankingTable(dictionary, stName, ref target, ref stringBuilder);
        }

        #endregion RankingTable
    }
}
