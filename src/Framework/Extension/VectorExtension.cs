/*
 * Vector helpers. Vector3 is a struct, so SetY changes and returns a copy; the XY conversions set
 * z to 0 or drop it.
 */
using UnityEngine;

namespace Framework.Extension
{
	public static class VectorExtension
	{
		public static Vector3 SetY(this Vector3 v, float y)
		{
			v.y = y;
			return v;
		}

		public static Vector3 ToVector3XY(this Vector2 v)
		{
			return new Vector3(v.x, v.y, 0f);
		}

		public static Vector2 ToVector2FromXY(this Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}
}
