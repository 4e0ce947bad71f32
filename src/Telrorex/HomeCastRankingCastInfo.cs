/*
 * Window that presents the cast ranking target characters. During preparation it loads the banner
 * texture for the network's cast ranking info and fills the aggregation-period label, then shows
 * the banner. It then writes icon, name and story title for each ranked character id into the
 * matching inspector slot, and finally marks itself prepared.
 */
using System.Collections;
using UnityEngine;
using Framework;
using Telrorex;
using Telrorex.Network;


namespace Telrorex
{
	/// <summary>
	/// キャストランキング対象キャラ情報
	/// </summary>
	public class HomeCastRankingCastInfo : UiWindow
	{
		[SerializeField] private UILabel m_span;
		[SerializeField] private UiBanner m_banner;

		[System.Serializable] public class cast_theme_t
		{
			public UISprite icon;
			public UILabel  name;
			public UILabel  story;
		};
		[SerializeField] private cast_theme_t[] m_castThemeList;


		//////////////////////////////////////////
		protected override void UiAwake()
		{
			base.UiAwake();
		}

		protected override void onStartPreparing()
		{
			StartCoroutine(start_prepare());
		}

		//////////////////////////////////////////
		// 以下PRIVATE

		// 初期化処理
		private IEnumerator start_prepare()
		{
			CastRankingInfo cast_info = PorthosComm.networkData.castRankingInfo;

			// バナー設定
			yield return CommonContainer.Banner.LoadTexture(cast_info.banner_data, false);

			// 集計期間文字列を作成
			m_span.text = string.Format(Localization.Get("HOME_CAST_RANKING_SPAN"), cast_info.term_str);

			// バナー設定
			m_banner.bannerData = cast_info.banner_data;
			m_banner.Show();

			// TOP3キャストのアイコン＆特技＆物語設定
			int idx = 0;
			// Each id goes into the slot at the same position, so m_castThemeList needs at least
			// as many entries as the id list.
			foreach (var id in cast_info.ranking_character_id_list)
			{
				cast_theme_t cast = m_castThemeList[idx];

				// アイコン
				var sprite_data = CommonContainer.FindMiddleIconSpriteData(id);
				cast.icon.atlas      = sprite_data.first;
				cast.icon.spriteName = sprite_data.second;

				// 特技＆物語
				CharacterBase chara_base = PorthosComm.GetCharacterBase(id);
				cast.name.text  = chara_base.name;
				// The story label gets the fairytale name looked up from the character's
				// fairytale_id.
				cast.story.text = PorthosComm.GetFairytaleName(chara_base.fairytale_id);

				++idx;
			}

			selfPrepared = true;
		}
	}
}
