/*
 * One row in the cast ranking list. HomeCastRankingList assigns refData after instantiating the
 * row. Start then shows rank, name, points and a small character icon, and picks the background by
 * whether the row belongs to the logged-in user and the rank plate by rank.
 */
using UnityEngine;

using Framework;
using Telrorex.Network;

namespace Telrorex
{
	/// <summary>
	/// キャストランキング情報取得（トップ）レスポンス要素
	/// </summary>
	public class HomeCastRankingCell : MonoBehaviour
	{
		[SerializeField] private UILabel m_labelRank;
		[SerializeField] private UILabel m_labelName;
		[SerializeField] private UILabel m_labelScore;

		[SerializeField] private UISprite m_cellBg;
		[SerializeField] private UISprite m_rankBg;
		[SerializeField] private UISprite m_spriteFace;

		[SerializeField] private string m_cellBgNameNormal;
		[SerializeField] private string m_cellBgNameMyRank;

		private CastRankingData m_data;


		//////////////////////////////////////////
		// クラスプロパティ
		public CastRankingData refData { set { m_data = value; } }

		/// <summary>
		/// Read by the list to find the user's own row; refData must be set first.
		/// </summary>
		public int userId { get { return m_data.user_id; } }


		//////////////////////////////////////////
		// MonoBehaviour継承

		// Use this for initialization
		void Start()
		{
			// 要素
			m_labelRank.text  = (m_data.rank >= 0) ? m_data.rank.ToString() : "~~";
			m_labelName.text  = m_data.name;
			m_labelScore.text = m_data.point.ToString("#,0");

			// アイコン
			m_cellBg.spriteName = (m_data.user_id == PorthosComm.userData.user_id) ? m_cellBgNameMyRank : m_cellBgNameNormal;

			// Ranks 1 to 3 get their own plate; every other rank, including negative ones, keeps
			// this default.
			string rank_num_base = "rank_num_base01";
			switch (m_data.rank)
			{
			case 1: rank_num_base = "rank_num_base_1"; break;
			case 2: rank_num_base = "rank_num_base_2"; break;
			case 3: rank_num_base = "rank_num_base_3"; break;
			}
			m_rankBg.spriteName = rank_num_base;

			// The chara value is mapped to a sprite id before the small icon atlas lookup.
			int spriteId = CommonContainer.GetSpriteId(m_data.chara);
			var spriteData = CommonContainer.FindSmallIconSpriteData(spriteId);
			m_spriteFace.atlas = spriteData.first;
			m_spriteFace.spriteName = spriteData.second;
		}
	}
}
