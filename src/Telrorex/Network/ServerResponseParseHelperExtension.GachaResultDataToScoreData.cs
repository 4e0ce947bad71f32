/*
 * Converts response data that has already been decoded into Dictionary<string, object> trees, with
 * arrays held as List<object>, into the typed records GachaResultData, GachaData, GachaPrice,
 * GachaLineup, StaminaData, CoinData and ScoreData. For each record type, a private Core method
 * copies each named field through ServerResponseParseHelper's ParseInt, ParseLong, ParseString or
 * ParseIntArray. Public wrappers find a value by key and feed the Core one dictionary, a list of
 * them, or a list of lists. Nested records are reached by calling another type's array parser from
 * inside a Core, as GachaData does for its lineup and price lists. When the key a wrapper looks
 * for is absent, it appends a "convert error" line to the shared StringBuilder and leaves the
 * target as it was, and every overload taking ServerResponseParseHelper as this ignores the helper
 * and forwards to the plain static overload.
 */
using System.Text;
using System.Collections.Generic;
using Framework;


namespace Telrorex.Network
{
	public static partial class ServerResponseParseHelperExtension
	{
        /// <summary>
        /// Builds a one-dimensional GachaResultData array from the list stored under stName, one
        /// element per list entry in list order. For example, a list of three dictionaries yields a
        /// length-3 array whose slots are filled by ParseStruct_GachaResultData_Core in that order.
        /// This overload takes no helper, so it can be called statically as well as through the
        /// extension forms.
        /// </summary>
        public static void ParseStructArray_GachaResultData( Dictionary<string, object> dictionary, string stName, ref GachaResultData[] target, ref System.Text.StringBuilder stringBuilder )
        {
			// ContainsKey is checked first so that a missing key becomes a logged message instead
			// of a KeyNotFoundException from the dictionary indexer.
			if( dictionary.ContainsKey( stName ) )
            {
				// The value must be a List<object>; any other type makes this cast throw
				// InvalidCastException. An empty list is accepted and produces a zero-length array
				// with no message logged.
				List<object> list = ( List<object>) dictionary[ stName ];
				// The new array replaces whatever target held, so the caller's earlier array is
				// not modified. Sizing it from list.Count keeps the index i below within bounds
				// for every entry.
				target = new GachaResultData[ list.Count ];
				// i tracks the slot for the current entry because foreach over the list yields the
				// element but not its position.
				int i = 0;
				foreach( var l in list )
				{
					// Each slot gets a fresh instance before the Core writes into it, so the Core
					// always fills a newly created record rather than the slot's default value.
					target[ i ] = new GachaResultData();
					// Every list entry must be a Dictionary<string, object>; an entry of any other
					// type makes this cast throw InvalidCastException and stops the whole parse
					// partway through the array.
					Dictionary<string, object> d = ( Dictionary<string, object>) l;
					// Passing target[i] by ref lets the Core assign fields directly into the array
					// element. If GachaResultData is a value type, this is what keeps the parsed
					// values, since a copy would otherwise be filled and then discarded.
					ParseStruct_GachaResultData_Core( d, ref target[ i ], ref stringBuilder );
					// The slot index advances only after the Core returns, so slot i always
					// matches the i-th list entry.
					++ i;
				}
			}
            else
            {
				// On a missing key only this line is appended, and target keeps its previous
				// value, which may be null. The method returns normally, so the failure shows only
				// in the StringBuilder text.
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}
        /// <summary>
        /// Extension form of the jagged-array parse for GachaResultData. The helper instance is not
        /// used, and every argument is passed unchanged to the static overload below.
        /// </summary>
        public static void ParseStructArrayArray_GachaResultData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GachaResultData[][] target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStructArrayArray_GachaResultData( dictionary, stName, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Builds a jagged GachaResultData[][] from a list of lists stored under stName, one inner
        /// array per inner list, keeping both orders. For example, [[a, b], [], [c]] gives an outer
        /// array of length 3 with inner lengths 2, 0 and 1, and each element is parsed by
        /// ParseStruct_GachaResultData_Core.
        /// </summary>
        public static void ParseStructArrayArray_GachaResultData( Dictionary<string, object> dictionary, string stName, ref GachaResultData[][] target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				List<object> list = ( List<object>) dictionary[ stName ];
				// Only the outer dimension is allocated here. Each inner array is created in the
				// loop once its own list length is known, since inner lists may differ in length.
				target = new GachaResultData[ list.Count ][];
				
				int i = 0;
				// Declaring the loop variable as List<object> makes foreach cast each outer entry,
				// so an outer entry that is not a list throws InvalidCastException at this point.
				foreach( List<object> l in list )
                {
					target[ i ] = new GachaResultData[ l.Count ];
					// j restarts at zero for every inner list and indexes within target[i], while
					// i moves to the next outer slot only after the whole inner list is done.
					int j = 0;
					foreach( var l2 in l )
                    {
						// As in the flat parse, a fresh instance is placed in the inner slot
						// before the Core fills it by ref.
						target[ i ][ j ] = new GachaResultData();
						// Inner entries must be dictionaries; an entry of any other type throws
						// InvalidCastException here.
						Dictionary<string, object> dd = ( Dictionary<string, object>) l2;
						ParseStruct_GachaResultData_Core( dd, ref target[ i ][ j ], ref stringBuilder );
						++ j;
					}
					++ i;
				}
			}
            else
            {
				// Missing-key handling is the same as in the flat parse: the message names the
				// key, and target is left untouched.
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}

		// Core function
        private static void ParseStruct_GachaData_Core( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref GachaData target, ref System.Text.StringBuilder stringBuilder )
        {
			// Extension form of the GachaData Core. It is private, so it can only be reached from
			// within this partial class, and it forwards without using the helper.
			ParseStruct_GachaData_Core( dictionary, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Fills an existing GachaData field by field from one dictionary and does not allocate
        /// target, so callers create the instance first, as the wrappers below do. Keys are read in
        /// the order listed, so any messages the field parsers append appear in that order.
        /// </summary>
        private static void ParseStruct_GachaData_Core( Dictionary<string, object> dictionary, ref GachaData target, ref System.Text.StringBuilder stringBuilder )
        {

			ServerResponseParseHelper.ParseInt( dictionary, "gacha_group_id", ref target.gacha_group_id, ref stringBuilder );
			ServerResponseParseHelper.ParseString( dictionary, "name", ref target.name, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "gacha_type", ref target.gacha_type, ref stringBuilder );
			// lineup_character_id_list is a plain list of ints handled by ParseIntArray, while
			// lineup_list at the next step holds dictionaries and needs the GachaLineup record
			// parser.
			ServerResponseParseHelper.ParseIntArray( dictionary, "lineup_character_id_list", ref target.lineup_character_id_list, ref stringBuilder );
			// The nested lineup is parsed by calling the GachaLineup array parser on this same
			// dictionary. A missing lineup_list key appends "convert error lineup_list" and leaves
			// target.lineup_list unchanged, while the remaining GachaData fields are still read.
			ParseStructArray_GachaLineup( dictionary, "lineup_list", ref target.lineup_list, ref stringBuilder );
			ServerResponseParseHelper.ParseString( dictionary, "info", ref target.info, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "disp_image_id", ref target.disp_image_id, ref stringBuilder );
			ServerResponseParseHelper.ParseString( dictionary, "popup_msg", ref target.popup_msg, ref stringBuilder );
			ServerResponseParseHelper.ParseString( dictionary, "url", ref target.url, ref stringBuilder );
			ServerResponseParseHelper.ParseString( dictionary, "banner_file", ref target.banner_file, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "now_step", ref target.now_step, ref stringBuilder );
			// price is read the same way as lineup_list but through the GachaPrice array parser,
			// giving one GachaPrice per entry. The same missing-key rule applies.
			ParseStructArray_GachaPrice( dictionary, "price", ref target.price, ref stringBuilder );
			// start_tm and end_tm are kept as strings; no date conversion happens in this method.
			ServerResponseParseHelper.ParseString( dictionary, "start_tm", ref target.start_tm, ref stringBuilder );
			ServerResponseParseHelper.ParseString( dictionary, "end_tm", ref target.end_tm, ref stringBuilder );
			// Each rarity rate, from 5 down to 1, is stored as a string and is not converted to a
			// number here.
			ServerResponseParseHelper.ParseString( dictionary, "rarity_5_rate", ref target.rarity_5_rate, ref stringBuilder );
			ServerResponseParseHelper.ParseString( dictionary, "rarity_4_rate", ref target.rarity_4_rate, ref stringBuilder );
			ServerResponseParseHelper.ParseString( dictionary, "rarity_3_rate", ref target.rarity_3_rate, ref stringBuilder );
			ServerResponseParseHelper.ParseString( dictionary, "rarity_2_rate", ref target.rarity_2_rate, ref stringBuilder );
			ServerResponseParseHelper.ParseString( dictionary, "rarity_1_rate", ref target.rarity_1_rate, ref stringBuilder );
			ServerResponseParseHelper.ParseString( dictionary, "caution", ref target.caution, ref stringBuilder );
		}
		
        /// <summary>
        /// Extension form of the single-record GachaData parse; it only forwards to the static
        /// overload.
        /// </summary>
        public static void ParseStruct_GachaData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GachaData target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStruct_GachaData( dictionary, stName, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Parses one GachaData stored under stName as a nested dictionary. The key must map to a
        /// Dictionary&lt;string, object&gt;; any other value type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public static void ParseStruct_GachaData( Dictionary<string, object> dictionary, string stName, ref GachaData target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				// target is replaced with a new instance before the Core fills it. Any field the
				// Core leaves unset therefore holds a new instance's default rather than a value
				// from the record the caller passed in.
				target = new GachaData();
				Dictionary<string, object> d = ( Dictionary<string, object>) dictionary[ stName ];
				ParseStruct_GachaData_Core( d, ref target, ref stringBuilder );
			}
            else
            {
				// If stName is absent, nothing is allocated and the caller's target, even a null
				// one, is returned as it was.
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}
		
        public static void ParseStructArray_GachaData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GachaData[] target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStructArray_GachaData( dictionary, stName, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Flat array variant for GachaData. It follows the same steps as the GachaResultData array
        /// parse, with ParseStruct_GachaData_Core filling each slot, so each element also parses
        /// its own lineup_list and price arrays.
        /// </summary>
        public static void ParseStructArray_GachaData( Dictionary<string, object> dictionary, string stName, ref GachaData[] target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				List<object> list = ( List<object>) dictionary[ stName ];
				target = new GachaData[ list.Count ];
				int i = 0;
				foreach( var l in list )
				{
					// The fresh instance is required here too because the Core only assigns fields
					// and never creates the record itself.
					target[ i ] = new GachaData();
					Dictionary<string, object> d = ( Dictionary<string, object>) l;
					ParseStruct_GachaData_Core( d, ref target[ i ], ref stringBuilder );
					++ i;
				}
			}
            else
            {
				// Only a missing stName is reported here. Problems inside an element's nested
				// lineup or price keys are reported by the nested parsers under those key names.
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}
		
        public static void ParseStructArrayArray_GachaData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GachaData[][] target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStructArrayArray_GachaData( dictionary, stName, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Jagged GachaData parse. Each inner list becomes one inner array, and every element runs
        /// the full GachaData Core, including its nested lineup and price lists.
        /// </summary>
        public static void ParseStructArrayArray_GachaData( Dictionary<string, object> dictionary, string stName, ref GachaData[][] target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				List<object> list = ( List<object>) dictionary[ stName ];
				// Only the outer array is sized here; inner arrays get their lengths from their
				// own lists inside the loop.
				target = new GachaData[ list.Count ][];
				
				int i = 0;
				// The typed foreach casts each outer element to List<object>, so a non-list outer
				// element throws here.
				foreach( List<object> l in list )
                {
					target[ i ] = new GachaData[ l.Count ];
					int j = 0;
					foreach( var l2 in l )
                    {
						target[ i ][ j ] = new GachaData();
						Dictionary<string, object> dd = ( Dictionary<string, object>) l2;
						ParseStruct_GachaData_Core( dd, ref target[ i ][ j ], ref stringBuilder );
						++ j;
					}
					++ i;
				}
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}

		// Core function
        private static void ParseStruct_GachaPrice_Core( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref GachaPrice target, ref System.Text.StringBuilder stringBuilder )
        {
			// Private extension form of the GachaPrice Core; it forwards unchanged and ignores the
			// helper.
			ParseStruct_GachaPrice_Core( dictionary, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Fills a GachaPrice from one dictionary. Every field uses ParseInt except sale_message,
        /// which uses ParseString. This method runs for each entry of a GachaData price list as
        /// well as for the wrappers below.
        /// </summary>
        private static void ParseStruct_GachaPrice_Core( Dictionary<string, object> dictionary, ref GachaPrice target, ref System.Text.StringBuilder stringBuilder )
        {

			ServerResponseParseHelper.ParseInt( dictionary, "gacha_id", ref target.gacha_id, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "count", ref target.count, ref stringBuilder );
			// Current prices (price_coin, price_cp) and the default_ pairs are read as separate
			// keys; this method neither compares them nor derives one from the other.
			ServerResponseParseHelper.ParseInt( dictionary, "price_coin", ref target.price_coin, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "price_cp", ref target.price_cp, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "default_price_coin", ref target.default_price_coin, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "default_price_cp", ref target.default_price_cp, ref stringBuilder );
			ServerResponseParseHelper.ParseString( dictionary, "sale_message", ref target.sale_message, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "have_free_ticket_num", ref target.have_free_ticket_num, ref stringBuilder );
			// enable and disable_cause are stored as the ints the response gives; no conversion to
			// a flag is made here.
			ServerResponseParseHelper.ParseInt( dictionary, "enable", ref target.enable, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "disable_cause", ref target.disable_cause, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "step", ref target.step, ref stringBuilder );
		}
		
        public static void ParseStruct_GachaPrice( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GachaPrice target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStruct_GachaPrice( dictionary, stName, ref target, ref stringBuilder );
		}
		
        public static void ParseStruct_GachaPrice( Dictionary<string, object> dictionary, string stName, ref GachaPrice target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				// Replacing target first means a GachaPrice parse never mixes new field values
				// with those of an earlier record passed in.
				target = new GachaPrice();
				Dictionary<string, object> d = ( Dictionary<string, object>) dictionary[ stName ];
				ParseStruct_GachaPrice_Core( d, ref target, ref stringBuilder );
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}
		
        public static void ParseStructArray_GachaPrice( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GachaPrice[] target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStructArray_GachaPrice( dictionary, stName, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Flat GachaPrice array parse, which is also the path GachaData's Core takes for its price
        /// key. It produces one element per list entry, in order.
        /// </summary>
        public static void ParseStructArray_GachaPrice( Dictionary<string, object> dictionary, string stName, ref GachaPrice[] target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				List<object> list = ( List<object>) dictionary[ stName ];
				target = new GachaPrice[ list.Count ];
				int i = 0;
				foreach( var l in list )
				{
					target[ i ] = new GachaPrice();
					Dictionary<string, object> d = ( Dictionary<string, object>) l;
					// Each element is filled in place through ref, so the parsed values end up in
					// the array itself.
					ParseStruct_GachaPrice_Core( d, ref target[ i ], ref stringBuilder );
					++ i;
				}
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}
		
        public static void ParseStructArrayArray_GachaPrice( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GachaPrice[][] target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStructArrayArray_GachaPrice( dictionary, stName, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Jagged GachaPrice parse. For example, [[p1], [p2, p3]] gives an outer length of 2 with
        /// inner lengths 1 and 2.
        /// </summary>
        public static void ParseStructArrayArray_GachaPrice( Dictionary<string, object> dictionary, string stName, ref GachaPrice[][] target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				List<object> list = ( List<object>) dictionary[ stName ];
				// The outer array replaces target only after the key is found, so a missing key
				// keeps the caller's jagged array.
				target = new GachaPrice[ list.Count ][];
				
				int i = 0;
				foreach( List<object> l in list )
                {
					target[ i ] = new GachaPrice[ l.Count ];
					int j = 0;
					foreach( var l2 in l )
                    {
						target[ i ][ j ] = new GachaPrice();
						Dictionary<string, object> dd = ( Dictionary<string, object>) l2;
						ParseStruct_GachaPrice_Core( dd, ref target[ i ][ j ], ref stringBuilder );
						++ j;
					}
					++ i;
				}
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}

		// Core function
        private static void ParseStruct_GachaLineup_Core( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref GachaLineup target, ref System.Text.StringBuilder stringBuilder )
        {
			// Private extension form of the GachaLineup Core; it forwards without using the
			// helper.
			ParseStruct_GachaLineup_Core( dictionary, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Fills a GachaLineup from one dictionary. prize_type, prize_id, rarity, name and desc go
        /// through ParseInt, and only rate goes through ParseString. This is the per-entry step
        /// behind a GachaData lineup_list.
        /// </summary>
        private static void ParseStruct_GachaLineup_Core( Dictionary<string, object> dictionary, ref GachaLineup target, ref System.Text.StringBuilder stringBuilder )
        {

			ServerResponseParseHelper.ParseInt( dictionary, "prize_type", ref target.prize_type, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "prize_id", ref target.prize_id, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "rarity", ref target.rarity, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "name", ref target.name, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "desc", ref target.desc, ref stringBuilder );
			ServerResponseParseHelper.ParseString( dictionary, "rate", ref target.rate, ref stringBuilder );
		}
		
        public static void ParseStruct_GachaLineup( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GachaLineup target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStruct_GachaLineup( dictionary, stName, ref target, ref stringBuilder );
		}
		
        public static void ParseStruct_GachaLineup( Dictionary<string, object> dictionary, string stName, ref GachaLineup target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				// A new GachaLineup replaces target before parsing, so the result depends only on
				// the dictionary found under stName.
				target = new GachaLineup();
				Dictionary<string, object> d = ( Dictionary<string, object>) dictionary[ stName ];
				ParseStruct_GachaLineup_Core( d, ref target, ref stringBuilder );
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}
		
        public static void ParseStructArray_GachaLineup( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GachaLineup[] target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStructArray_GachaLineup( dictionary, stName, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Flat GachaLineup array parse. An empty lineup_list yields a zero-length array and logs
        /// nothing, whereas a missing key logs a message and allocates nothing.
        /// </summary>
        public static void ParseStructArray_GachaLineup( Dictionary<string, object> dictionary, string stName, ref GachaLineup[] target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				List<object> list = ( List<object>) dictionary[ stName ];
				target = new GachaLineup[ list.Count ];
				int i = 0;
				foreach( var l in list )
				{
					target[ i ] = new GachaLineup();
					Dictionary<string, object> d = ( Dictionary<string, object>) l;
					// Entries are parsed one after another into their slots; if a cast throws on
					// one entry, the earlier slots are already filled.
					ParseStruct_GachaLineup_Core( d, ref target[ i ], ref stringBuilder );
					++ i;
				}
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}
		
        public static void ParseStructArrayArray_GachaLineup( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref GachaLineup[][] target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStructArrayArray_GachaLineup( dictionary, stName, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Jagged GachaLineup parse, following the same outer and inner pattern, with each inner
        /// element cast to Dictionary&lt;string, object&gt; before the Core fills it.
        /// </summary>
        public static void ParseStructArrayArray_GachaLineup( Dictionary<string, object> dictionary, string stName, ref GachaLineup[][] target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				List<object> list = ( List<object>) dictionary[ stName ];
				target = new GachaLineup[ list.Count ][];
				
				int i = 0;
				foreach( List<object> l in list )
                {
					target[ i ] = new GachaLineup[ l.Count ];
					int j = 0;
					foreach( var l2 in l )
                    {
						target[ i ][ j ] = new GachaLineup();
						Dictionary<string, object> dd = ( Dictionary<string, object>) l2;
						ParseStruct_GachaLineup_Core( dd, ref target[ i ][ j ], ref stringBuilder );
						++ j;
					}
					++ i;
				}
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}

		// Core function
        private static void ParseStruct_StaminaData_Core( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref StaminaData target, ref System.Text.StringBuilder stringBuilder )
        {
			// Private extension form of the StaminaData Core; it forwards unchanged.
			ParseStruct_StaminaData_Core( dictionary, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Fills a StaminaData from four integer keys using ParseInt. No arithmetic or check
        /// linking stamina, its maximum and the recovery times is done here.
        /// </summary>
        private static void ParseStruct_StaminaData_Core( Dictionary<string, object> dictionary, ref StaminaData target, ref System.Text.StringBuilder stringBuilder )
        {

			ServerResponseParseHelper.ParseInt( dictionary, "stamina", ref target.stamina, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "stamina_recovery_max", ref target.stamina_recovery_max, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "recovery_rest_time", ref target.recovery_rest_time, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "recovery_time_max", ref target.recovery_time_max, ref stringBuilder );
		}
		
        public static void ParseStruct_StaminaData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref StaminaData target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStruct_StaminaData( dictionary, stName, ref target, ref stringBuilder );
		}
		
        public static void ParseStruct_StaminaData( Dictionary<string, object> dictionary, string stName, ref StaminaData target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				// target is replaced only after the key is found, so a missing key keeps the
				// caller's stamina record as it was.
				target = new StaminaData();
				Dictionary<string, object> d = ( Dictionary<string, object>) dictionary[ stName ];
				ParseStruct_StaminaData_Core( d, ref target, ref stringBuilder );
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}
		
        public static void ParseStructArray_StaminaData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref StaminaData[] target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStructArray_StaminaData( dictionary, stName, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Flat StaminaData array parse: one element per dictionary in the list under stName, each
        /// filled by the StaminaData Core.
        /// </summary>
        public static void ParseStructArray_StaminaData( Dictionary<string, object> dictionary, string stName, ref StaminaData[] target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				List<object> list = ( List<object>) dictionary[ stName ];
				// Allocated from list.Count, so for example a list of two dictionaries yields
				// exactly two slots.
				target = new StaminaData[ list.Count ];
				int i = 0;
				foreach( var l in list )
				{
					target[ i ] = new StaminaData();
					Dictionary<string, object> d = ( Dictionary<string, object>) l;
					ParseStruct_StaminaData_Core( d, ref target[ i ], ref stringBuilder );
					++ i;
				}
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}
		
        public static void ParseStructArrayArray_StaminaData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref StaminaData[][] target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStructArrayArray_StaminaData( dictionary, stName, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Jagged StaminaData parse: each inner list becomes one inner array, and the inner lengths
        /// can differ from one another.
        /// </summary>
        public static void ParseStructArrayArray_StaminaData( Dictionary<string, object> dictionary, string stName, ref StaminaData[][] target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				List<object> list = ( List<object>) dictionary[ stName ];
				// Inner arrays are left null until the loop reaches them and allocates each from
				// its own list count.
				target = new StaminaData[ list.Count ][];
				
				int i = 0;
				foreach( List<object> l in list )
                {
					target[ i ] = new StaminaData[ l.Count ];
					int j = 0;
					foreach( var l2 in l )
                    {
						target[ i ][ j ] = new StaminaData();
						Dictionary<string, object> dd = ( Dictionary<string, object>) l2;
						ParseStruct_StaminaData_Core( dd, ref target[ i ][ j ], ref stringBuilder );
						++ j;
					}
					++ i;
				}
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}

		// Core function
        private static void ParseStruct_CoinData_Core( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref CoinData target, ref System.Text.StringBuilder stringBuilder )
        {
			// Private extension form of the CoinData Core; it forwards without using the helper.
			ParseStruct_CoinData_Core( dictionary, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Fills a CoinData from five keys, all read through ParseInt, including
        /// is_coin_item_bonus, which is kept as an int.
        /// </summary>
        private static void ParseStruct_CoinData_Core( Dictionary<string, object> dictionary, ref CoinData target, ref System.Text.StringBuilder stringBuilder )
        {

			ServerResponseParseHelper.ParseInt( dictionary, "coin", ref target.coin, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "friend_bonus", ref target.friend_bonus, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "friend_bonus_percent", ref target.friend_bonus_percent, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "is_coin_item_bonus", ref target.is_coin_item_bonus, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "item_bonus_rate", ref target.item_bonus_rate, ref stringBuilder );
		}
		
        public static void ParseStruct_CoinData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CoinData target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStruct_CoinData( dictionary, stName, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Parses one CoinData found under stName, using the same allocate-then-fill order as the
        /// other single-record parsers.
        /// </summary>
        public static void ParseStruct_CoinData( Dictionary<string, object> dictionary, string stName, ref CoinData target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				target = new CoinData();
				Dictionary<string, object> d = ( Dictionary<string, object>) dictionary[ stName ];
				ParseStruct_CoinData_Core( d, ref target, ref stringBuilder );
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}
		
        public static void ParseStructArray_CoinData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CoinData[] target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStructArray_CoinData( dictionary, stName, ref target, ref stringBuilder );
		}
		
        public static void ParseStructArray_CoinData( Dictionary<string, object> dictionary, string stName, ref CoinData[] target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				// The value under stName must be a List<object>; an empty list gives a zero-length
				// CoinData array.
				List<object> list = ( List<object>) dictionary[ stName ];
				target = new CoinData[ list.Count ];
				int i = 0;
				foreach( var l in list )
				{
					target[ i ] = new CoinData();
					Dictionary<string, object> d = ( Dictionary<string, object>) l;
					ParseStruct_CoinData_Core( d, ref target[ i ], ref stringBuilder );
					++ i;
				}
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}
		
        public static void ParseStructArrayArray_CoinData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref CoinData[][] target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStructArrayArray_CoinData( dictionary, stName, ref target, ref stringBuilder );
		}
		
        public static void ParseStructArrayArray_CoinData( Dictionary<string, object> dictionary, string stName, ref CoinData[][] target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				List<object> list = ( List<object>) dictionary[ stName ];
				// Allocates only the outer CoinData dimension; each inner array is sized in the
				// loop from its own list.
				target = new CoinData[ list.Count ][];
				
				int i = 0;
				foreach( List<object> l in list )
                {
					target[ i ] = new CoinData[ l.Count ];
					int j = 0;
					foreach( var l2 in l )
                    {
						target[ i ][ j ] = new CoinData();
						Dictionary<string, object> dd = ( Dictionary<string, object>) l2;
						ParseStruct_CoinData_Core( dd, ref target[ i ][ j ], ref stringBuilder );
						++ j;
					}
					++ i;
				}
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}

		// Core function
        private static void ParseStruct_ScoreData_Core( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, ref ScoreData target, ref System.Text.StringBuilder stringBuilder )
        {
			// Private extension form of the ScoreData Core; it forwards unchanged.
			ParseStruct_ScoreData_Core( dictionary, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Fills a ScoreData. score, high_score and score_current are read with ParseLong, while
        /// update_high_score and the bonus and percent keys are read with ParseInt. Nothing here
        /// computes the bonuses or checks score_current against the other values.
        /// </summary>
        private static void ParseStruct_ScoreData_Core( Dictionary<string, object> dictionary, ref ScoreData target, ref System.Text.StringBuilder stringBuilder )
        {

			ServerResponseParseHelper.ParseInt( dictionary, "update_high_score", ref target.update_high_score, ref stringBuilder );
			ServerResponseParseHelper.ParseLong( dictionary, "score", ref target.score, ref stringBuilder );
			ServerResponseParseHelper.ParseLong( dictionary, "high_score", ref target.high_score, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "score_item_bonus", ref target.score_item_bonus, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "score_lv_bonus", ref target.score_lv_bonus, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "score_room_item_bonus", ref target.score_room_item_bonus, ref stringBuilder );
			ServerResponseParseHelper.ParseLong( dictionary, "score_current", ref target.score_current, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "lv_bonus_percent", ref target.lv_bonus_percent, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "item_bonus_percent", ref target.item_bonus_percent, ref stringBuilder );
			ServerResponseParseHelper.ParseInt( dictionary, "room_item_bonus_percent", ref target.room_item_bonus_percent, ref stringBuilder );
		}
		
        public static void ParseStruct_ScoreData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref ScoreData target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStruct_ScoreData( dictionary, stName, ref target, ref stringBuilder );
		}
		
        public static void ParseStruct_ScoreData( Dictionary<string, object> dictionary, string stName, ref ScoreData target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				// A new ScoreData replaces target before the Core runs, so fields come only from
				// the dictionary under stName.
				target = new ScoreData();
				Dictionary<string, object> d = ( Dictionary<string, object>) dictionary[ stName ];
				ParseStruct_ScoreData_Core( d, ref target, ref stringBuilder );
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}
		
        public static void ParseStructArray_ScoreData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref ScoreData[] target, ref System.Text.StringBuilder stringBuilder )
        {
			ParseStructArray_ScoreData( dictionary, stName, ref target, ref stringBuilder );
		}
		
        /// <summary>
        /// Flat ScoreData array parse: one record per list entry, in list order, each filled by the
        /// ScoreData Core.
        /// </summary>
        public static void ParseStructArray_ScoreData( Dictionary<string, object> dictionary, string stName, ref ScoreData[] target, ref System.Text.StringBuilder stringBuilder )
        {
			if( dictionary.ContainsKey( stName ) )
            {
				List<object> list = ( List<object>) dictionary[ stName ];
				// Sized from list.Count so that the running index stays within the array for every
				// entry.
				target = new ScoreData[ list.Count ];
				int i = 0;
				foreach( var l in list )
				{
					target[ i ] = new ScoreData();
					Dictionary<string, object> d = ( Dictionary<string, object>) l;
					ParseStruct_ScoreData_Core( d, ref target[ i ], ref stringBuilder );
					++ i;
				}
			}
            else
            {
				stringBuilder.AppendLine( "convert error " + stName );
			}
		}
		
        public static void ParseStructArrayArray_ScoreData( this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, string stName, ref ScoreData[][] target, ref System.Text.StringBuilder stringBuilder )
        {
			// Forwards the jagged ScoreData parse to the static overload that takes no helper,
			// passing every argument through unchanged.
			ParseStructArrayArray_ScoreData( dictionary, stName, ref target, ref stringBuilder );
		}
	}
}
