/*
 * Confirmation window for a new name: OK sends a rename request, while NG or Escape declines.
 * Callers poll finished, then read ok for the outcome.
 */
using UnityEngine;
using System.Collections;
using Framework;

namespace Telrorex
{
	public class UIPlayerNameOK : UiWindow
	{
		public UILabel m_nameField;
		public UIButton m_buttonOK;
		public UIButton m_buttonNG;
		
		private bool m_ok = false;
		private bool m_finished = false;

		private bool m_okClicked = false;
		
		private string m_name = string.Empty;

		public string change_name
		{
			set
			{
				m_name = value;
				m_nameField.text = "「"+m_name+"」";
			}
		}

		public bool ok
		{
			get{ return m_ok; }
		}

		public bool finished
		{
			get{ return m_finished; }
		}

		protected override void UiUpdate()
		{
			base.UiUpdate();
			
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// アニメーション中、開演中、終了中は何もしない
				if(UiManager.IsExecutingCommand || !Opened || m_finished || m_okClicked)
				{
					return;
				}
				
				OnClickNG();
			}
		}

		public void OnClickOK()
		{
			// Guarding on m_okClicked stops a second press from sending another request while one
			// is still running.
			if(m_okClicked || m_finished) return;
			
			m_okClicked = true;
			
			StartCoroutine(this.request_rename());
		}

		public void OnClickNG()
		{
			if(m_finished) return;
			
			m_ok = false;
			m_finished = true;
		}

		private IEnumerator request_rename()
		{
			yield return StartCoroutine( PorthosComm.Instance.BeginRename( m_name ) );
			
			// ok takes the server's renameOK only after BeginRename has finished, so finished is
			// set last.
			m_ok = PorthosComm.Instance.renameOK;
			m_finished = true;
		}
	}
}
