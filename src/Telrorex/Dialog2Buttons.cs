/*
 * A UiDialog whose two button labels are set through write-only properties.
 */
using UnityEngine;

namespace Telrorex
{
	// 左(いいえ)右(はい)ボタンのダイアログ.
	public class Dialog2Buttons : UiDialog
	{
		[Header("- Dialog2Buttons")]
		public UILabel m_buttonNoLabel;
		public UILabel m_buttonYesLabel;

		public string buttonNo
		{
			set { m_buttonNoLabel.text = value; }
		}
		public string buttonYes
		{
			set { m_buttonYesLabel.text = value; }
		}
	}
}
