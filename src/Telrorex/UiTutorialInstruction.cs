/*
 * Adds a message label to the pop-in open/close control; SetMessage fills the label through
 * LocalizationManager by key.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	/// <summary>
	/// UI チュートリアル演出
	/// </summary>
	public class UiTutorialInstruction : UiPopInWindowCtrl
	{
		public UILabel m_messageLabel = null;

		private void OnAwake()
		{
			m_messageLabel.text = string.Empty;
		}

		public void SetMessage(string in_key)
		{
			m_messageLabel.text = LocalizationManager.Get(in_key);
		}
	}
}
