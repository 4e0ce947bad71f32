/*
 * Fills the ranking-reset reward window from the shared network data when the window starts. The
 * world section appears only after a weekly reset and shows the rank, comma-grouped score and
 * prize from the weekly reset record. The cast section appears after a cast ranking reset and
 * fills one inspector slot per fixed ranking entry with its icon, rank and prize.
 */
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	// ランキングリセット時の順位報酬(ワールドランキングとキャストランキング).
	public class HomeRankingResetRankBonus : UiWindow
	{
		/// <summary>
		/// One inspector-assigned slot of the cast section; slot i shows entry i of the fixed
		/// ranking list.
		/// </summary>
		[System.Serializable]
		public class cast_t
		{
			public GameObject		m_rootObj;
			public UISprite			m_iconSprite;
			public HomeCommon.Rank	m_rank;
			public HomeCommon.Prize	m_prize;
		}

		[Header("- World")]
		[SerializeField] private GameObject			m_worldRoot;
		[SerializeField] private HomeCommon.Rank	m_worldRank;
		[SerializeField] private UILabel			m_worldScore;
		[SerializeField] private HomeCommon.Prize	m_worldPrize;
		[Header("- Cast")]
		[SerializeField] private GameObject			m_castRoot;
		[SerializeField] private cast_t[]			m_casts;

		protected override void UiStart()
		{
			NetworkData data = PorthosComm.networkData;
			WeeklyRankingReset weekly = data.weeklyRankResetData;

			m_worldRoot.SetActive(data.isWeeklyRankReset);
			if (data.isWeeklyRankReset)
			{
				m_worldRank.SetRank(weekly.ranking);
				m_worldScore.text = weekly.score.ToString("#,0");
				m_worldPrize.SetPrizeData(new PrizeData { prize_type = weekly.reward_type, prize_id = weekly.reward_sub, prize_num = weekly.reward_num });
			}

			// 確定したキャストランキングの報酬
			CastRankingFixData[] fix = data.castRankingInfo.fix_ranking_list;
			m_castRoot.SetActive(data.isCastRankReset);
			for (int i = 0; i < m_casts.Length; ++i)
			{
				// A null list, or a list shorter than the slots, hides the leftover slots, and
				// entries past the last slot are not shown.
				bool on = (fix != null && i < fix.Length);
				m_casts[i].m_rootObj.SetActive(on);
				if (!on) { continue; }

				Framework.Generic.Pair<UIAtlas, string> icon = CommonContainer.FindMiddleIconSpriteData(fix[i].character_id);
				m_casts[i].m_iconSprite.atlas = icon.first;
				m_casts[i].m_iconSprite.spriteName = icon.second;
				m_casts[i].m_rank.SetRank(fix[i].rank);
				m_casts[i].m_prize.SetPrizeData(fix[i].prize);
			}
		}
	}
}
