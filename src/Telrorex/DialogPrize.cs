/*
 * A UiDialog that shows a prize icon and a count. The count is grouped by the current culture,
 * e.g. 12345 shows as 12,345.
 */
using UnityEngine;

namespace Telrorex
{
	// アイテム付与・消費のダイアログ.
	public class DialogPrize : UiDialog
	{
		[Header("- DialogPrize")]
		public UIButton buttonYes;
		public UIButton buttonNo;
		[Space(8)]
		public UISprite m_prizeIcon;
		public UILabel m_prizeNumLabel;

		public int prize_num
		{
			set { m_prizeNumLabel.text = value.ToString("#,0"); }
		}

		public void SetPrizeIcon(Network.GameDef.ePRIZE_TYPE in_prizeType, int in_prizeId)
		{
			m_prizeIcon.spriteName = HomeStatics.PrizeNameToSpriteName(in_prizeType, in_prizeId);
		}
	}
}
