/*
 * A UiDialog showing one cost icon and amount. Money and Cp set the icon for their prize type with
 * id 0, plus the amount, while ItemId changes only the icon.
 */
using UnityEngine;
using Telrorex.Network;

namespace Telrorex
{
	// ガチャ実行の確認ダイアログ. 消費するコイン・ダイヤ・チケットを表示する.
	public class HomeGachaDialog : UiDialog
	{
		[Header("- HomeGachaDialog")]
		public UISprite m_costIcon;
		public UILabel m_costLabel;

		// コイン(チケット指定時はその枚数).
		public int Money
		{
			set { set_cost(GameDef.ePRIZE_TYPE.DP, 0, value); }
		}
		// ダイヤ.
		public int Cp
		{
			set { set_cost(GameDef.ePRIZE_TYPE.CP, 0, value); }
		}
		// チケット.
		public int ItemId
		{
			set { m_costIcon.spriteName = HomeStatics.PrizeNameToSpriteName(GameDef.ePRIZE_TYPE.ITEM, value); }
		}

		private void set_cost(GameDef.ePRIZE_TYPE in_type, int in_id, int in_num)
		{
			m_costIcon.spriteName = HomeStatics.PrizeNameToSpriteName(in_type, in_id);
			// The amount is grouped, e.g. 3000 shows as 3,000 where the culture uses commas.
			m_costLabel.text = in_num.ToString("#,0");
		}
	}
}
