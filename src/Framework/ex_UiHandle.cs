/*
 * Keeps the UiBehaviour a UI was built from and, when it is not null, registers itself as that
 * behaviour's Handle.
 */
using UnityEngine;

namespace Framework
{
	public class UiHandle
	{
		UiBehaviour _instance = null;

		public UiHandle(UiBehaviour behaviour)
		{
			this._instance = behaviour;
			if( behaviour != null ){
				behaviour.Handle = this;
			}
		}

		/** 本体 */
		public UiBehaviour Instance
		{
			get{ return this._instance; }
		}

		public T InstanceAs<T>() where T : UiBehaviour
		{
			return this._instance as T;
		}
	}
}
