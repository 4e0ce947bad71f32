/*
 * One row of the rival or friend score ranking. The owner sets m_ref_data, isMyself and
 * rankingKind after instantiating the row, and Start fills rank, name, score, icon, award button
 * and background. The user's own row shows a profile button instead of the heart button. Other
 * rows enable the heart button only when time_till_present is zero. Sending a heart asks for
 * confirmation and posts a friend-presents request for this user; on success it shows a message
 * and greys out the button.
 */
using System.Collections;
using Framework;

using UnityEngine;

using Telrorex.Network;

namespace Telrorex
{
	public class HomeFriendCell : MonoBehaviour
	{
		[Header("- labels")]
		public UILabel m_rank;
		public UILabel m_name;
		public UILabel m_score;

		[Header("- buttons")]
		public UIButton m_buttonLife;
		public UIButton m_buttonProfile;
		public UIButton m_buttonAward;

		[Header("- icons")]
		public UISprite m_face;
		public UISprite m_bg;
		public UISprite m_num_base;

		[Header("- prefabs")]
		public GameObject m_awardPrefab;

		[HideInInspector]
		public NetworkData.ranking_data_t m_ref_data;

		private PorthosHome.eRankingKind m_rankingKind;
		private bool m_is_myself = false;

		public bool isMyself { set { m_is_myself = value; } }
		public PorthosHome.eRankingKind rankingKind { set { m_rankingKind = value; } }

		void Awake()
		{
		}

		// Use this for initialization
		void Start()
		{
			m_rank.text = m_ref_data.ranking.ToString();
			// GetName is given the label's font.
			m_name.text = m_ref_data.GetName(m_name.trueTypeFont);
			m_score.text = m_ref_data.score.ToString("#,0");

			// hilight self
			if (m_is_myself)
			{
				m_buttonLife.gameObject.SetActive(false);
				m_buttonProfile.gameObject.SetActive(true);
				// The own row gets base01 and other rows base00; ranks 1 to 3 override this
				// further down.
				m_num_base.spriteName = "rank_num_base01";
			}
			else
			{
				m_buttonLife.gameObject.SetActive(true);
				// A heart can be sent only when the remaining time is exactly zero.
				m_buttonLife.isEnabled = m_ref_data.time_till_present == 0;
				m_buttonProfile.gameObject.SetActive(false);
				m_num_base.spriteName = "rank_num_base00";
			}

			// award button ?
			if (m_ref_data.ranking_tbl_set_award_id != 0)
			{
				// A non-zero award id shows the award button, set up with that id and the award's
				// file name.
				m_buttonAward.gameObject.SetActive(true);

				int award_id = m_ref_data.ranking_tbl_set_award_id;
				UiAwardIcon award = m_buttonAward.gameObject.GetComponent<UiAwardIcon>();
				award.Id = award_id;
				AwardBase award_base = PorthosComm.networkData.GetAwardBase(award_id);
				award.Path = award_base.file_name;
				award.Parent = null;
			}
			else
				m_buttonAward.gameObject.SetActive(false);

			// Runs after the self/other choice, so a top-three rank replaces base00 or base01.
			switch (m_ref_data.ranking)
			{
			case 1: m_num_base.spriteName = "rank_num_base_1"; break;
			case 2: m_num_base.spriteName = "rank_num_base_2"; break;
			case 3: m_num_base.spriteName = "rank_num_base_3"; break;
			default: break;
			}

			int spriteId = CommonContainer.GetSpriteId(m_ref_data.use_character_id);
			var spriteData = CommonContainer.FindSmallIconSpriteData(spriteId);
			m_face.atlas = spriteData.first;
			m_face.spriteName = spriteData.second;

			// The Friend kind uses the fr background and every other kind uses the ri background.
			if (m_rankingKind == PorthosHome.eRankingKind.Friend)
				m_bg.spriteName = "rank_list_cell_fr";
			else
				m_bg.spriteName = "rank_list_cell_ri";
		}

		void Update()
		{
		}

		void OnDestroy()
		{
		}

		public void OnPushExchange()
		{
			StartCoroutine(on_push_notify());
		}

		public void OnPushAward()
		{
			// 紐付いているアワードの情報を出力するだけ
			var handle = UiManager.CommandReq(UiManager.eCommand.Push, m_awardPrefab);
			// Pushes the award prefab and hands it this row's user id.
			HomeAwards award = handle.InstanceAs<HomeAwards>();
			award.userID = m_ref_data.user_id;
		}

		// API送信成功時にボタングレーアウト処理で呼ばれる
		public void GrayoutHeart()
		{
			m_buttonLife.isEnabled = false;
			// Sets the local wait to 3600 * 1000 = 3,600,000 so the row's data no longer reads as
			// zero.
			m_ref_data.time_till_present = 3600 * 1000;
		}

		private IEnumerator on_push_notify()
		{
			// Each press adds its own SimServerComm component for the request.
			SimServerComm comm = gameObject.AddComponent<SimServerComm>();

			// confirm
			string msg_str = string.Format(LocalizationManager.Get("HOME_PRESENT_HEART_CONFIRM"), m_name.text);
			// Labels are passed as No then Yes, and only a Yes result sends the request.
			var handle = UiDialogFactory.OpenYesNo("HOME_PRESENT_HEART_TITLE", msg_str, "DIALOG_NO", "DIALOG_YES");
			yield return StartCoroutine(handle.WaitForResponse());

			// do request
			if (handle.Result == UiDialogHandle.eResult.Yes)
			{
				// on success, grayout the button and display confirmation
				bool ok = false;
				int[] user_id_list = new int[] { m_ref_data.user_id };
				comm.RequestComm(GameFriendPresentsRequest.Create(user_id_list, 0), (bool success, ServerWebResponse response) =>
				{
					// Success needs both the success flag and a non-null response.
					ok = success && (response != null);
				}
				);

				// ok is read only after the communication has ended.
				while (comm.isCommunicating) { yield return null; }
				if (ok)
				{
					handle = UiDialogFactory.OpenOneButton("HOME_PRESENT_HEART_TITLE", "HOME_PRESENT_HEART", "DIALOG_OK");
					yield return StartCoroutine(handle.WaitForResponse());
					// The button is greyed out after the user closes the success dialog.
					GrayoutHeart();
				}
				else
				{
					handle = UiDialogFactory.OpenError("DIALOG_ERROR", "HOME_PRESENT_HEART_FAIL", "DIALOG_OK");
					yield return StartCoroutine(handle.WaitForResponse());
				}
			}
		}
	}
}
