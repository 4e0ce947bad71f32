/*
 * Abstract base for UI responses; As<T> casts one, giving null on a type mismatch.
 */
using UnityEngine;

namespace Framework
{
	public abstract class UiResponse
	{
		protected UiResponse()
		{}
		
		public T As<T>() where T : UiResponse
		{
			T	a = this as T;
			return a;
		}
	}
}
