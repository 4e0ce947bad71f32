/*
 * Exception thrown by ServerSimpleJSON on malformed input; it carries a numeric ErrorCode from the
 * constants below and the Index where reading stopped.
 */
using System;
using UnityEngine;

/// <summary>
/// JSONFormatException
/// ErrorType
/// 	RESPONSE_NONE,
/// 	NO_BRACKET_OPEN,
/// 	NO_DQUOTE,
/// 	NO_COLON,
/// 	NO_BRACKET_CLOSE,
/// 	VALUE_HEAD_INVALID,
/// 	VALUE_FLOAT,
/// 	VALUE_INT,
/// 	VALUE_TRUE,
/// 	VALUE_FALSE,
/// 	VALUE_NULL,
/// 	VALUE_ARRAY_OPEN,
/// 	VALUE_ARRAY_CLOSE,
/// 	VALUE_DATETIME_SPLIT1,
/// 	VALUE_DATETIME_SPLIT2,
/// 	VALUE_DATETIME_SPLIT3,
/// 	VALUE_DATETIME_YEAR,
/// 	VALUE_DATETIME_MONTH,
/// 	VALUE_DATETIME_DAY,
/// 	VALUE_DATETIME_HOUR,
/// 	VALUE_DATETIME_MINUTE,
/// 	VALUE_DATETIME_SECOND 
/// </summary>

namespace Framework
{
	public class JSONFormatException : Exception
	{
		// JSON解析エラーの種別コード
		public const int ERRCODE_UNKNOWN						= 0;
		
		/// <summary>
		/// Thrown by the ServerSimpleJSON constructor when the text is empty; its Index is 0.
		/// </summary>
		public const int ERRCODE_RESPONSE_NONE					= 1;
		
		/// <summary>
		/// Codes 16 to 19 come from jObject: a missing '{', a missing key quote, a missing colon
		/// and a missing '}'.
		/// </summary>
		public const int ERRCODE_NO_BRACKET_OPEN				= 16;
		
		public const int ERRCODE_NO_DQUOTE						= 17;
		
		public const int ERRCODE_NO_COLON						= 18;
		
		public const int ERRCODE_NO_BRACKET_CLOSE				= 19;
		
		/// <summary>
		/// jValue raises 32 for a character that starts no value; jNumber raises 33 and 34 when
		/// float or long parsing fails; jTrue, jFalse and jNull raise 35 to 37.
		/// </summary>
		public const int ERRCODE_VALUE_HEAD_INVALID				= 32;
		
		public const int ERRCODE_VALUE_FLOAT					= 33;
		
		public const int ERRCODE_VALUE_INT						= 34;
		
		public const int ERRCODE_VALUE_TRUE						= 35;
		
		public const int ERRCODE_VALUE_FALSE					= 36;
		
		public const int ERRCODE_VALUE_NULL						= 37;
		
		/// <summary>
		/// jArray raises 40 and 41 for a missing '[' or ']'.
		/// </summary>
		public const int ERRCODE_VALUE_ARRAY_OPEN				= 40;
		
		public const int ERRCODE_VALUE_ARRAY_CLOSE				= 41;
		
		public const int ERRCODE_VALUE_DATETIME_SPLIT1			= 48;
		
		public const int ERRCODE_VALUE_DATETIME_SPLIT2			= 49;
		
		public const int ERRCODE_VALUE_DATETIME_SPLIT3			= 50;
		
		public const int ERRCODE_VALUE_DATETIME_YEAR			= 56;
		
		public const int ERRCODE_VALUE_DATETIME_MONTH			= 57;
		
		public const int ERRCODE_VALUE_DATETIME_DAY				= 58;
		
		public const int ERRCODE_VALUE_DATETIME_HOUR			= 59;
		
		public const int ERRCODE_VALUE_DATETIME_MINUTE			= 60;
		
		public const int ERRCODE_VALUE_DATETIME_SECOND			= 61;
		
		// ----------------------------------
		
		public int ErrorCode;	// エラーコード.
		/// <summary>
		/// Cursor offset in the line-normalized text; after a failed character check it points at
		/// the unexpected character.
		/// </summary>
		public int Index;		// 文書途中の位置.
		
		
		public JSONFormatException( int errorCode, int index, string message ) : base( message )
		{
			this.ErrorCode			= errorCode;
			this.Index				= index;
		}
	}
}
