/*
 * Stack built on a List, so list methods can still remove middle items. Pop and Peek on an empty
 * stack return default and change nothing.
 */
using System.Collections.Generic;

namespace Framework.Generic
{
	// 途中の要素も取り除けるスタック. 末尾が先頭(top).
	public class RemovableStack<T> : List<T>
	{
		public RemovableStack() { }

		public RemovableStack(IEnumerable<T> in_collection) : base(in_collection) { }

		public void Push(T in_item)
		{
			Add(in_item);
		}

		public T Pop()
		{
			T top = Peek();
			if (Count > 0) RemoveAt(Count - 1);
			return top;
		}

		// 空ならdefault
		public T Peek()
		{
			return Count > 0 ? this[Count - 1] : default(T);
		}
	}
}
