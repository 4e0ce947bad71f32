/*
 * A UiDialog whose chanceDia setter shows or hides one extra GameObject.
 */
using UnityEngine;

namespace Telrorex
{
	// SNS投稿先の選択ダイアログ. はい:Twitter, いいえ:LINE.
	public class DialogShare : UiDialog
	{
		[Header("- DialogShare")]
		public GameObject m_chanceDiaObj;

		// チャレンジ用ダイアログ(ダイヤ獲得の案内)を出すか.
		public bool chanceDia
		{
			set { m_chanceDiaObj.SetActive(value); }
		}
	}
}
