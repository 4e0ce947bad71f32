/*
 * Integer power and a cubic Bezier curve.
 */
using System;
using UnityEngine;

namespace Framework
{
	public static class Math
	{
		public static int PowerOfInt(int in_base, uint in_exp)
		{
			int result = 1;
			// Repeated multiplication: 3 to the 4th goes 3, 9, 27, 81; an exponent of 0 returns 1.
			for (uint i = 0; i < in_exp; ++i) result *= in_base;
			return result;
		}

		// 3次ベジェ曲線
		[Serializable]
		public class Bezier
		{
			public Vector3 p0;
			public Vector3 p1;
			public Vector3 p2;
			public Vector3 p3;

			public Bezier(Vector3 in_p0, Vector3 in_p1, Vector3 in_p2, Vector3 in_p3)
			{
				p0 = in_p0; p1 = in_p1; p2 = in_p2; p3 = in_p3;
			}

			public Vector3 GetPointAtTime(float t)
			{
				float u = 1f - t;
				// Bernstein form: t=0 gives p0, t=1 gives p3, and t=0.5 gives (p0+3p1+3p2+p3)/8. t
				// is not clamped.
				return (u * u * u) * p0 + (3f * u * u * t) * p1 + (3f * u * t * t) * p2 + (t * t * t) * p3;
			}
		}
	}
}
