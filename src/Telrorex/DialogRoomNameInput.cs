/*
 * A text-entry dialog for naming a room. Initialize fills the input field and stores the callback
 * to run on confirm. Each frame, UiUpdate enables the confirm button only while the field has text
 * and no confirm has been accepted yet. CheckValidation cleans the text as it changes. OnSelectYes
 * passes the label's text to the callback before the base dialog handling runs.
 */
using System;
using UnityEngine;
using Framework;

namespace Telrorex
{
	/// <summary>
	/// 部屋名入力ダイアログ
	/// </summary>
	public class DialogRoomNameInput : UiDialog
	{
		[SerializeField]
		[Header("- DialogRoomNameInput")]
		private UIInput m_inputField = null;
		[SerializeField]
		private UILabel m_inputTextLabel = null;
		[SerializeField]
		private UIButton m_confirmButton = null;

		private Action<string> m_onSelectYesFunc = null;
		/// <summary>
		/// Set by the first non-empty confirm and never cleared in this class, so from then on
		/// UiUpdate keeps the button disabled.
		/// </summary>
		private bool m_confirmed = false;

		#region UiWindow methods

		protected override void UiAwake()
		{
			base.UiAwake();
			this.m_inputTextLabel.text = string.Empty;
		}

		protected override void onStartPreparing()
		{
			// The button starts disabled even when Initialize supplied a name; UiUpdate enables it
			// on the next frame the field has text.
			m_confirmButton.isEnabled = false;
			selfPrepared = true;
		}

		protected override void UiUpdate()
		{
			base.UiUpdate();
			if (m_confirmButton != null)
			{
				if (m_confirmed)
				{
					if (m_confirmButton.isEnabled)
					{
						m_confirmButton.isEnabled = false;
					}
				}
				else if (!m_confirmButton.isEnabled && m_inputField.value.Length > 0)
				{
					m_confirmButton.isEnabled = true;
				}
				else if (m_confirmButton.isEnabled && m_inputField.value.Length == 0)
				{
					m_confirmButton.isEnabled = false;
				}
			}
		}

		#endregion

		#region DialogRoomNameInput methods

		public void Initialize(string in_name, Action<string> in_onSelectYesFunc)
		{
			this.m_inputField.value = in_name;
			this.m_onSelectYesFunc = in_onSelectYesFunc;
		}

		public override void OnSelectYes()
		{
			// Empty input returns before m_confirmed is set, so the dialog stays open and the
			// button can enable again once text is typed.
			if (m_inputField.value.Length == 0)
			{
				return;
			}

			m_confirmed = true;

			// 規定のUIButtonのコールバックでは双方にコールバック関数を設定することが出来ないので個別で対応
			if (m_onSelectYesFunc != null)
			{
				m_onSelectYesFunc(this.m_inputTextLabel.text);
			}

			base.OnSelectYes();
		}

		#endregion

		#region public methods

		/// <summary>
		/// OnChange通知用
		/// </summary>
		public void CheckValidation()
		{
			if (m_inputField.value.Length == 0)
			{
				return;
			}
			// First replaces characters the label's TrueType font cannot draw, then passes the
			// result through Util.purify_UTF8_3byte_over_characters before writing it back to the
			// field.
			var replace = FontUtil.ReplaceUndrawable(m_inputTextLabel.trueTypeFont, m_inputField.value);
			m_inputField.value = Util.purify_UTF8_3byte_over_characters(replace);
		}

		#endregion
	}
}
