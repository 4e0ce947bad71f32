/*
 * Dialog whose buttons record a result on its UiDialogHandle and then close it. title and message
 * keep their text even when a label is unassigned.
 */
using UnityEngine;
using System;

namespace Framework
{
	// ダイアログ. 選択結果はハンドルに返す.
	public class UiDialog : UiWindow
	{
		[Header("- UiDialog")]
		[SerializeField]
		UILabel		_titleLabel;
		[SerializeField]
		UILabel		_messageLabel;

		string		_title = string.Empty;
		string		_message = string.Empty;
		bool		_responded = false;

		// ダイアログを閉じたら呼ばれる.
		public Action	onClose;

		public string	title
		{
			get{ return _title; }
			set{
				_title = value;
				if( _titleLabel != null ){ _titleLabel.text = value; }
			}
		}
		public string	message
		{
			get{ return _message; }
			set{
				_message = value;
				if( _messageLabel != null ){ _messageLabel.text = value; }
			}
		}
		public Font		message_ttf
		{
			get{ return _messageLabel != null ? _messageLabel.trueTypeFont : null; }
		}

		public override void	Close()
		{
			base.Close();

			if( onClose != null ){
				// The callback is cleared before it runs, so it fires once even if it, or a later
				// call, closes the dialog again.
				Action a = onClose;
				onClose = null;
				a();
			}
		}

		// ボタンから呼ばれる.
		public virtual void	OnSelectYes()
		{
			select(UiDialogHandle.eResult.Yes);
		}
		public virtual void	OnSelectNo()
		{
			select(UiDialogHandle.eResult.No);
		}
		public virtual void	OnSelectConfirmation()
		{
			select(UiDialogHandle.eResult.Confirmation);
		}

		public void	PlaySE(UiConfig.eSE se)
		{
			// Every eSE member has an entry, so the lookup always finds a name; an empty name
			// plays nothing.
			string cueName = UiConfig.SE[se];
			if( !string.IsNullOrEmpty(cueName) ){
				SeManagerBase.Play(cueName);
			}
		}

		void	select(UiDialogHandle.eResult result)
		{
			// Only the first button press counts; later presses neither change the result nor
			// close the dialog again.
			if( _responded ){ return; }
			_responded = true;

			UiDialogHandle handle = Handle as UiDialogHandle;
			if( handle != null ){
				handle.Result = result;
			}
			Close();
		}
	}
}
