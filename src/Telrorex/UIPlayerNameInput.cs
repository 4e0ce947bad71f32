/*
 * Name entry window whose confirm button is enabled only while the field holds text and until
 * OnClick confirms; callers read confirmed and user_name.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class UIPlayerNameInput : UiWindow
	{
		[Header("- UIPlayerNameInput")]
		public UIButton m_confirmButtonTutorial;
		public UIButton m_confirmButtonMenu;
		public UIInput m_inputField;
		public UILabel m_inputFieldLabel;
		
		private bool m_confirmed = false;

		
		public bool confirmed
		{
			get{ return m_confirmed; }
		}

		public string user_name
		{
			// Square brackets are escaped with a backslash on read and unescaped on write, so
			// "a[b]" is returned as "a\[b\]".
			get{ return m_inputField.value.Replace("[", "\\[").Replace("]", "\\]"); }
			set{ m_inputField.value = value.Replace("\\[", "[").Replace("\\]", "]"); }
		}
		
		public bool isFirstPlay
		{
			set
			{
				// Until isFirstPlay is set, m_confirmButton is null and UiUpdate leaves both
				// buttons as onStartPreparing left them.
				m_confirmButton = value ? m_confirmButtonTutorial : m_confirmButtonMenu;
				m_partText.gameObject.SetActive( !value );
				m_tutorialBtn.SetActive( value );
				m_nameChangeBtn.SetActive ( !value );
			}
		}
		
		public GameObject m_partText;
		public GameObject m_tutorialBtn;
		public GameObject m_nameChangeBtn;
		
		protected UIButton m_confirmButton;
		
		protected override void UiAwake()
		{
			base.UiAwake();
		}
		
		protected override void onStartPreparing()
		{
			// Both buttons start disabled; UiUpdate later enables only the one that isFirstPlay
			// chose.
			m_confirmButtonTutorial.isEnabled = false;
			m_confirmButtonMenu.isEnabled = false;
			selfPrepared = true;
		}
		
		protected override void UiUpdate()
		{
			base.UiUpdate();
		
			if(m_confirmButton != null)
			{
				if(m_confirmed)
				{
					if(m_confirmButton.isEnabled)
					{
						m_confirmButton.isEnabled = false;
					}
				}
				else
				{
					// The enabled state is written only when it has to change.
					if(!m_confirmButton.isEnabled && 0 < m_inputField.value.Length)
					{
						m_confirmButton.isEnabled = true;
					}
					else if(m_confirmButton.isEnabled && m_inputField.value.Length == 0)
					{
						m_confirmButton.isEnabled = false;
					}
				}
			}
		}

		public void OnClick()
		{
			if(m_inputField.value.Length == 0)
			{
				return;
			}
			
			m_confirmed = true;
		}
		
		
		
		public void CheckValidation()
		{
			if(m_inputField.value.Length == 0)
			{
				return;
			}
			
			// Characters the label's font cannot draw become '?', and the result then goes through
			// the Util filter with the same replacement before being written back.
			string check = FontUtil.ReplaceUndrawable(m_inputFieldLabel.trueTypeFont, m_inputField.value, '?');
			m_inputField.value = Util.purify_UTF8_3byte_over_characters( check, '?' );
		}
	}
	
}
