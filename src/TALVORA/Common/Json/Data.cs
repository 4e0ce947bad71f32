/*
 * Wraps one parsed JSON value. Pickout steps into an object by key, and Int and String convert the
 * value using the invariant culture.
 */
using System.Collections.Generic;
using System.Globalization;

namespace TALVORA.Common.Json
{
	// JSON の値 (Dictionary<string,object> / List<object> / 文字列・数値・bool / null) を包む
	public class Data
	{
		private object m_value;

		public Data(object value)
		{
			m_value = value;
		}

		public Data Pickout(string key)
		{
			var dict = m_value as Dictionary<string, object>;
			object value;
			// Returns null for a missing key or a non-object value. A key holding null gives a
			// Data that IsNullOrInvalid reports as invalid.
			return ( dict != null && dict.TryGetValue( key, out value ) ) ? new Data( value ) : null;
		}

		public static bool IsNullOrInvalid(Data data)
		{
			return data == null || data.m_value == null;
		}

		public int Int { get { return System.Convert.ToInt32( m_value, CultureInfo.InvariantCulture ); } }

		public string String { get { return System.Convert.ToString( m_value, CultureInfo.InvariantCulture ); } }
	}
}
