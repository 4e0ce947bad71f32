/*
 * Adds a second message label, set through a write-only property, to the two-button dialog.
 */
using UnityEngine;

namespace Telrorex
{
	// 左右2ボタン, 2メッセージのダイアログ.
	public class Dialog2Buttons2Msg : Dialog2Buttons
	{
		[Header("- Dialog2Buttons2Msg")]
		public UILabel m_message2Label;

		public string message2
		{
			set { m_message2Label.text = value; }
		}
	}
}
