/*
 * Copies values from a parsed server JSON dictionary into response objects, one field at a time.
 * Each Parse method looks up its key through get_value. A missing key leaves the target untouched
 * and adds a "convert error" line to the shared StringBuilder, so one builder collects every
 * missing key of a response. Found values pass through the to_ converters with the invariant
 * culture, and arrays are converted element by element. ParseClass_ServerWebResponse fills the
 * common header, and response parsers such as ParseClass_AtomRewardResponse call it before their
 * own fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Framework
{
	// サーバレスポンス(ServerSimpleJSON の Dictionary)の値を型へ変換する.
	// 値は文字列(allString)か数値, 配列は List<object>. キーが無い時は stringBuilder に記録して値はそのまま.
	// ServerResponseParseHelperExtension の拡張メソッドの this にもなるので static にはしない.
	public class ServerResponseParseHelper
	{
		public static void ParseInt(Dictionary<string, object> dictionary, string stName, ref int target, ref StringBuilder stringBuilder)
		{
			object value;
			// A present key always overwrites the target, even when its value is null, because
			// Convert.ToInt32 turns null into 0.
			if( get_value( dictionary, stName, stringBuilder, out value ) ) target = to_int( value );
		}

		public static void ParseLong(Dictionary<string, object> dictionary, string stName, ref long target, ref StringBuilder stringBuilder)
		{
			object value;
			if( get_value( dictionary, stName, stringBuilder, out value ) ) target = to_long( value );
		}

		public static void ParseString(Dictionary<string, object> dictionary, string stName, ref string target, ref StringBuilder stringBuilder)
		{
			object value;
			// to_string keeps a null value as null, not as an empty string.
			if( get_value( dictionary, stName, stringBuilder, out value ) ) target = to_string( value );
		}

		public static void ParseIntArray(Dictionary<string, object> dictionary, string stName, ref int[] target, ref StringBuilder stringBuilder)
		{
			object value;
			// An array value must be a List<object>. A JSON null gives a null array; otherwise
			// each element goes through to_int.
			if( get_value( dictionary, stName, stringBuilder, out value ) ) target = to_array( value, to_int );
		}

		public static void ParseLongArray(Dictionary<string, object> dictionary, string stName, ref long[] target, ref StringBuilder stringBuilder)
		{
			object value;
			if( get_value( dictionary, stName, stringBuilder, out value ) ) target = to_array( value, to_long );
		}

		public static void ParseStringArray(Dictionary<string, object> dictionary, string stName, ref string[] target, ref StringBuilder stringBuilder)
		{
			object value;
			if( get_value( dictionary, stName, stringBuilder, out value ) ) target = to_array( value, to_string );
		}

		// 共通ヘッダ部分
		public static void ParseClass_ServerWebResponse(Dictionary<string, object> dictionary, ServerWebResponse target, ref StringBuilder stringBuilder)
		{
			ParseInt( dictionary, "res_code", ref target.res_code, ref stringBuilder );
			ParseString( dictionary, "url", ref target.url, ref stringBuilder );
			ParseIntArray( dictionary, "award", ref target.award, ref stringBuilder );
			ParseStringArray( dictionary, "telop", ref target.telop, ref stringBuilder );
			ParseInt( dictionary, "client_wait", ref target.client_wait, ref stringBuilder );
		}

		/// <summary>
		/// Nothing runs until the iterator is enumerated. Each yield return null lets a coroutine
		/// spread the work over frames: header first, then reward_id, then info_msg.
		/// </summary>
		public static IEnumerator ParseClass_AtomRewardResponse(Dictionary<string, object> dictionary, AtomRewardResponse target)
		{
			StringBuilder stringBuilder = new StringBuilder();
			ParseClass_ServerWebResponse( dictionary, target, ref stringBuilder );
			yield return null;
			ParseInt( dictionary, "reward_id", ref target.reward_id, ref stringBuilder );
			yield return null;
			ParseString( dictionary, "info_msg", ref target.info_msg, ref stringBuilder );
			yield return null;
		}

		static bool get_value(Dictionary<string, object> dictionary, string stName, StringBuilder stringBuilder, out object value)
		{
			if( dictionary.TryGetValue( stName, out value ) ) return true;
			// The caller's builder must not be null whenever a key may be absent.
			stringBuilder.AppendLine( "convert error " + stName );
			return false;
		}

		/// <summary>
		/// A numeric string such as "42" parses to 42 whatever the device's culture is.
		/// </summary>
		static int to_int(object value) { return Convert.ToInt32( value, CultureInfo.InvariantCulture ); }

		static long to_long(object value) { return Convert.ToInt64( value, CultureInfo.InvariantCulture ); }

		static string to_string(object value) { return ( value != null ) ? Convert.ToString( value, CultureInfo.InvariantCulture ) : null; }

		static T[] to_array<T>(object value, Converter<object, T> converter)
		{
			List<object> list = (List<object>)value;
			return ( list != null ) ? list.ConvertAll( converter ).ToArray() : null;
		}
	}
}
