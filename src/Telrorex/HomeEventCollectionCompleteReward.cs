/*
 * Shows one reward. The icon's sprite name comes from the prize type and item ID, and the count
 * label stays blank from Awake until SetNumber writes the number.
 */
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	public class HomeEventCollectionCompleteReward : MonoBehaviour
	{
		public UISprite m_spriteIcon;
		public UILabel m_labelNumber;

		//! 初期化
		private void Awake()
		{
			m_labelNumber.text = string.Empty;
		}

		/*
		 * アイコン反映
		 */
		public void SetIcon( GameDef.ePRIZE_TYPE in_prizeType, int in_itemType )
		{
			m_spriteIcon.spriteName = HomeStatics.PrizeNameToSpriteName( in_prizeType, in_itemType );
		}

		/*
		 * 数値反映
		 */
		public void SetNumber( int in_num )
		{
			m_labelNumber.text = in_num.ToString();
		}
	}
}
