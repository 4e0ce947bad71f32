/*
 * Shows the high-score bonus paid at a weekly ranking reset: when the window starts it reads the
 * weekly reset record from the shared network data and fills the score label and prize from its
 * bonus fields.
 */
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	// ランキングリセット時のハイスコア報酬.
	public class HomeRankingResetScoreBonus : UiWindow
	{
		[SerializeField] private UILabel			m_scoreLabel;
		[SerializeField] private HomeCommon.Prize	m_prize;

		protected override void UiStart()
		{
			WeeklyRankingReset weekly = PorthosComm.networkData.weeklyRankResetData;

			m_scoreLabel.text = weekly.bonus_high_score.ToString("#,0");
			m_prize.SetPrizeData(new PrizeData { prize_type = weekly.bonus_type, prize_id = weekly.bonus_sub, prize_num = weekly.bonus_num });
		}
	}
}
