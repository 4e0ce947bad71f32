/*
 * Displays one row of an event ranking. SetRankingData stores the entry and shows its rank through
 * HomeCommon.Rank, using the my-rank variant and background when flagged. It also sets the
 * character's small icon, the name, and the point total followed by the unit suffix. userId
 * exposes the stored entry's user id, which the ranking windows use to find the player's row.
 */
using UnityEngine;
using Framework;
using Framework.Generic;


namespace Telrorex
{
	public class HomeEventRankingCell : MonoBehaviour
	{

		[SerializeField] private HomeCommon.Rank m_rank;
		[SerializeField] private UISprite m_iconSprite;
		[SerializeField] private UILabel m_nameLabel;
		[SerializeField] private UILabel m_pointLabel;
		[Space(8f)]
		[SerializeField] private UISprite m_bgSprite;
		[SerializeField] private string m_bgSpriteNameNormal;
		[SerializeField] private string m_bgSpriteNameMyRank;
		private Network.EventRankingData m_rankingData;
		/// <summary>
		/// Valid only after SetRankingData has stored an entry.
		/// </summary>
		public int userId { get { return m_rankingData.user_id; } }
		void Awake()
		{
			m_nameLabel.text = string.Empty;
			m_pointLabel.text = string.Empty;
		}

		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
		}

		void OnDestroy()
		{
		}

		public void SetRankingData(Network.EventRankingData in_rankingData, string in_unitStr, bool in_isMyRank = false)
		{
			m_rankingData = in_rankingData;
			if (in_isMyRank)
			{
				m_rank.SetMyRank(in_rankingData.rank);
				// The background sprite is optional.
				if (m_bgSprite != null)
				{
					m_bgSprite.spriteName = m_bgSpriteNameMyRank;
				}
			}
			else
			{
				m_rank.SetRank(in_rankingData.rank);
				if (m_bgSprite != null)
				{
					m_bgSprite.spriteName = m_bgSpriteNameNormal;
				}
			}
			// The character value is mapped to a sprite id, then to an atlas and sprite name pair.
			int sprite_id = CommonContainer.GetSpriteId(in_rankingData.chara);
			Pair<UIAtlas, string> atlasSpriteName = CommonContainer.FindSmallIconSpriteData(sprite_id);
			m_iconSprite.atlas = atlasSpriteName.first;
			m_iconSprite.spriteName = atlasSpriteName.second;
			m_nameLabel.text = in_rankingData.name;
			// "#,0" adds group separators, e.g. 1234567 with unit "pt" gives "1,234,567pt" under a
			// culture with comma grouping.
			m_pointLabel.text = in_rankingData.point.ToString("#,0") + in_unitStr;
		}
	}
}
