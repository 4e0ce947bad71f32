/*
 * Formats the given seconds into the label with m_format, e.g. 5 shows as +5.
 */
using UnityEngine;

namespace Telrorex
{
	// 残り時間の延長秒数の表示
	public class EfcTimePlus : MonoBehaviour
	{
		public UILabel m_label;
		public string m_format = "+{0}";

		public float dispSec
		{
			set { m_label.text = string.Format(m_format, value); }
		}
	}
}
