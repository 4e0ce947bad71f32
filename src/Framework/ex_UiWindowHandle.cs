/*
 * Wraps a UiWindow and registers itself as the window's Handle. It offers coroutines that yield
 * each frame until the window reports Opened or the window object is gone.
 */
using UnityEngine;
using System.Collections;

namespace Framework
{
	public class UiWindowHandle : UiHandle
	{
		UiWindow _window = null;

		public UiWindowHandle(UiWindow window) : base(window)
		{
			this._window = window;
			this._window.Handle = this;
		}

		/** 本体 */
		public UiWindow Instance
		{
			get{ return this._window; }
		}

		/** UIが開いたらtrue */
		public bool Opend
		{
			get{ return ( Instance!=null ? Instance.Opened : false ); }
		}
		/** UIが閉じたらtrue */
		public bool Closed
		{
			// Uses Unity's object truth test, so this is true once the window is destroyed or
			// null. A window that has only finished its close animation does not count as closed
			// here.
			get{ return !( Instance ); }
		}

		/** 本体にクローズ命令を出す */
		public void Close()
		{
			if( this._window != null ){
				this._window.Close();
			}
		}

		/** UIが開くまで待つ */
		public IEnumerator WaitForOpen()
		{
			while( !this.Opend ){
				yield return null;
			}
		}
		/** UIが破棄されるまで待つ */
		public IEnumerator WaitForClose()
		{
			while( !this.Closed ){
				yield return null;
			}
		}
	}
}
