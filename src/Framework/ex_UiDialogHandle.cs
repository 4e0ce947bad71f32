/*
 * Wraps a UiDialog in a handle that stores its answer: setting Result marks the handle as
 * responded, and the two coroutines yield one frame at a time until an answer exists or the dialog
 * reference compares equal to null.
 */
using UnityEngine;
using System.Collections;

namespace Framework
{
	public class UiDialogHandle : UiHandle
	{
		public enum eResult
		{
			Yes,
			No,
			Confirmation,
		}

		UiDialog _dialog = null;
		/// <summary>
		/// Reads as No until Result is assigned, so use IsWaitingForResponse, not this value, to
		/// tell whether an answer came.
		/// </summary>
		eResult _result = eResult.No;
		bool _responded = false;

		public UiDialogHandle(UiDialog dialog) : base(dialog)
		{
			this._dialog = dialog;
		}

		/** 本体 */
		public UiDialog Instance
		{
			get{ return this._dialog; }
		}

		/** 選択結果. 設定すると応答済みになる */
		public eResult Result
		{
			get{ return _result; }
			set{ _result = value; _responded = true; }
		}

		/** 応答待ち(未選択で本体が残っている)ならtrue */
		public bool IsWaitingForResponse
		{
			get{ return !_responded && this._dialog != null; }
		}

		/** 本体にクローズ命令を出す */
		public void Close()
		{
			if( this._dialog != null ){
				this._dialog.Close();
			}
		}

		/** 応答があるまで待つ */
		public IEnumerator WaitForResponse()
		{
			while( IsWaitingForResponse ){
				yield return null;
			}
		}
		/** UIが破棄されるまで待つ */
		public IEnumerator WaitForClose()
		{
			while( this._dialog != null ){
				yield return null;
			}
		}
	}
}
