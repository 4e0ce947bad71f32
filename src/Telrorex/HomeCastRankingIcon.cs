/*
 * Clickable icon that forwards its inspector-set cast index to PorthosHome when clicked.
 */
using UnityEngine;

namespace Telrorex
{
	/// <summary>
	/// キャストランキング情報表示
	/// </summary>
	public class HomeCastRankingIcon : MonoBehaviour
	{
		[SerializeField] private int m_castIndex;


		//////////////////////////////////////////
		public void OnClick()
		{
			PorthosHome.Instance.OnClickCastRankling(m_castIndex);
		}
	}
}
