/*
 * A UiDialog whose single button label is set through a write-only property.
 */
using UnityEngine;

namespace Telrorex
{
	// ボタン1つのダイアログ(確認・エラー).
	public class DialogButton : UiDialog
	{
		[Header("- DialogButton")]
		public UILabel m_buttonLabel;

		public string button
		{
			set { m_buttonLabel.text = value; }
		}
	}
}
