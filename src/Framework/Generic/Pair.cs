/*
 * Mutable two-value holder; [Serializable] with public fields lets serializers store both values.
 */
using System;

namespace Framework.Generic
{
	[Serializable]
	public class Pair<T1, T2>
	{
		public T1 first;
		public T2 second;

		public Pair() { }

		public Pair(T1 in_first, T2 in_second)
		{
			first = in_first;
			second = in_second;
		}
	}
}
