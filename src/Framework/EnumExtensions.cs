/*
 * Bit-flag tests on any enum. Both values are widened to ulong, so every underlying integer type
 * compares the same way.
 */
using System;

namespace Framework {
	/// <summary>
	/// Enum拡張.
	/// </summary>
	public static class EnumExtensions {
		
		/// <summary>
		/// ビットフラグ判定拡張メソッド.
		/// </summary>
		/// <param name="self">判定される列挙型</param>
		/// <param name="flag">判定する列挙型</param>
		/// <returns>指定フラグが立っていたらtrue、立っていなかったらfalse</returns>
		public static bool HasFlag(this Enum self, Enum flag) 
		{
		    if (self.GetType() != flag.GetType())
		    {
		        throw new ArgumentException("flag の型が、現在のインスタンスの型と異なっています。");
		    }
		
		    var selfInt = Convert.ToUInt64(self);
		    var flagInt = Convert.ToUInt64(flag);
		
		    // True only if every bit of flag is set. With self 0b0110, flag 0b0010 gives true and
		    // flag 0b1010 gives false. A zero flag always gives true.
		    return (selfInt & flagInt) == flagInt;
		}

		/// <summary>
		/// ビットフラグ判定拡張メソッド.
		/// </summary>
		/// <param name="self">判定される列挙型</param>
		/// <param name="flag">判定する列挙型</param>
		/// <returns>指定フラグのいずれかが立っていたらtrue、立っていなかったらfalse</returns>
		public static bool HasAny(this Enum self, Enum flag) {
		    if (self.GetType() != flag.GetType())
		    {
		        throw new ArgumentException("flag の型が、現在のインスタンスの型と異なっています。");
		    }
		
		    var selfInt = Convert.ToUInt64(self);
		    var flagInt = Convert.ToUInt64(flag);

			// Any one shared bit is enough, so a zero flag always gives false.
			return (selfInt & flagInt) != 0ul;
		}
	}
}
