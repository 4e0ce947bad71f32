/*
 * Shows a friend's profile and play statistics. FriendData must be set before preparing, because
 * the prepare coroutine requests personal data for FriendData.user_id and waits for it. It then
 * fills the cast sprites, name, levels, invite ID and statistics from that response and from the
 * leader character's base data. If no personal data arrives, the window is marked prepared, its
 * labels stay untouched and the award button isn't enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//using UI;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	public class PartyFriendDetail : UiWindow
	{
		//
		// キャスト画像のアイコン
		//
		[Header("- Cast Icon")]
		[SerializeField]
		private UISprite m_castAdd;

		[SerializeField]
		private UISprite m_castMul;

		//
		// 称号名のテキスト
		//
		[Header("- Award")]
		[SerializeField]
		private GameObject m_awardPrefab;

		[SerializeField]
		private UIButton m_awardButton;

		//
		// プロフィールのテキスト
		//
		[Header("- Name and Level")]
		[SerializeField]
		private UILabel m_playerName;

		[SerializeField]
		private UILabel m_playerLevel;

		[SerializeField]
		private UILabel m_castName;

		[SerializeField]
		private UILabel m_castLevel;

		[SerializeField]
		private UILabel m_invitationId;

		//
		// プレイヤー統計のテキスト
		//
		[Header("- Statistics")]
		[SerializeField]
		private UILabel m_highScore;

		[SerializeField]
		private UILabel m_totalPlay;

		[SerializeField]
		private UILabel m_maxCombo;

		[SerializeField]
		private UILabel m_ownCasts;

		[SerializeField]
		private UILabel m_clearedMissions;

		// 通信データ
		private FriendData m_friendData;
		private PersonalData m_personalData;

		// 外部から設定するためのゲッター・セッター
		public FriendData FriendData
		{
			set { m_friendData = value; }
			get	{ return m_friendData;}
		}

		//
		// 初期化処理
		//
		protected override void onStartPreparing()
		{
			StartCoroutine(requestUserPersonalData());
		}


		//
		// 称号ボタン
		//
		public void OnPushAward()
		{
			var handle = UiManager.CommandReq(UiManager.eCommand.Push, m_awardPrefab);
			HomeAwards awards_window = handle.InstanceAs<HomeAwards>();
			awards_window.userID = FriendData.user_id;
		}


		//
		// サーバーからユーザ情報を貰ってくる
		//
		private IEnumerator requestUserPersonalData()
		{
			var comm = gameObject.AddComponent<SimServerComm>();
			{
				//通信が終わるまで待つ
				comm.RequestComm(GameUserPersonalDataRequest.Create(FriendData.user_id),
					(success, response) =>
		        	{
						if (success == false)
						{
							return;
						}

						GameUserPersonalDataResponse resp = response as GameUserPersonalDataResponse;
						if (resp == null)
						{
							return;
						}

						// Left null when the request fails or the response has another type; the
						// check after the wait relies on that.
						m_personalData = resp.personal_data;
	       			}
				);

				while (comm.isCommunicating)
				{
					yield return null;
				}
				Destroy(comm);
			}

			// Still sets selfPrepared, so preparation finishes even without data.
			if (m_personalData == null)
			{
				selfPrepared = true;
				yield break;
			}

			CharacterBase chara_base = PorthosComm.GetCharacterBase(m_personalData.leader_character_id);

			// UIを調整
			CommonContainer.SetSpriteName(m_castAdd,chara_base.sprite_id);
			CommonContainer.SetSpriteName(m_castMul,chara_base.sprite_id);

			m_playerName.text = FontUtil.ReplaceUndrawable(m_playerName.trueTypeFont, FriendData.name, '?');
			// Levels are shown as "Lv." followed by the number, for example Lv.25.
			m_playerLevel.text = ("Lv." + m_personalData.player_level);
			m_castName.text = chara_base.name;
			m_castLevel.text = ("Lv." + m_personalData.leader_character_level);
			m_invitationId.text = m_personalData.invite_id;

			// Enabled only here, after the data is shown, so the button keeps its prefab state
			// when loading fails.
			m_awardButton.isEnabled = true;

			// "#,0" groups thousands and drops decimals; for example, 1234567 becomes 1,234,567
			// under a culture that uses commas.
			m_highScore.text = m_personalData.high_score.ToString("#,0");
			m_totalPlay.text = m_personalData.play_count.ToString("#,0");
			m_maxCombo.text = m_personalData.max_combo.ToString("#,0");
			m_ownCasts.text = m_personalData.have_character_num.ToString("#,0");
			m_clearedMissions.text = m_personalData.clear_mission_num.ToString("#,0");

			selfPrepared = true;
		}
	}
}
