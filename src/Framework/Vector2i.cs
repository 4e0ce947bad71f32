/*
 * Integer 2D coordinate compared by value.
 */
using System;

namespace Framework
{
	// 整数の2次元座標(グリッド位置など)
	[Serializable]
	public struct Vector2i
	{
		public int x;
		public int y;

		public Vector2i(int in_x, int in_y)
		{
			x = in_x;
			y = in_y;
		}

		/// <summary>
		/// Two values are equal when both components match; Equals rejects any other type.
		/// </summary>
		public static bool operator ==(Vector2i a, Vector2i b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(Vector2i a, Vector2i b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is Vector2i && this == (Vector2i)obj; }
		/// <summary>
		/// Combines as (x*397)^y, so (1,2) gives 399.
		/// </summary>
		public override int GetHashCode() { return x * 397 ^ y; }
	}
}
