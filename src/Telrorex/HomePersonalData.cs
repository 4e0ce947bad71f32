/*
 * Fills the personal data window from a server request made on wake, plus cached user and
 * character data. UiAwake sends the request, and onStartPreparing starts a coroutine that polls
 * until the response is stored or communication ends without one. Once data is present, the
 * coroutine sets the cast icons, names, levels and statistics. It then adds one ranking item per
 * weekly history entry, or a waiting placeholder when there are none. selfPrepared is set on both
 * exits of the coroutine.
 */
using UnityEngine;
using System.Collections;
using Telrorex.Network;
using System.Collections.Generic;
using Framework;

namespace Telrorex{

	/// <summary>
	/// 個人データ画面
	/// </summary>
	public class HomePersonalData : UiWindow {
        [Header("- Cast Icon")]
        [SerializeField]
        private UISprite m_castAdd = null;
        [SerializeField]
        private UISprite m_castMul = null;
        [Header("- Award")]
        [SerializeField]
        private GameObject m_awardPrefab = null;
        [SerializeField]
        private UIButton m_awardButton = null;
        [Header("- Name and Level")]
        [SerializeField]
        private UILabel m_playerName = null;
        [SerializeField]
        private UILabel m_playerLevel = null;
        [SerializeField]
        private UILabel m_castName = null;
        [SerializeField]
        private UILabel m_castLevel = null;
        [Header("- Statistics")]
        [SerializeField]
        private UILabel m_highScore = null;
        [SerializeField]
        private UILabel m_totalPlay = null;
        [SerializeField]
        private UILabel m_maxCombo = null;
        [SerializeField]
        private UILabel m_ownCasts = null;
        [SerializeField]
        private UILabel m_cleardMissions = null;
        [Header("- RankingHistory")]
        [SerializeField]
        private GameObject m_rankingHistoryItemPrefab = null;
        [SerializeField]
        private GameObject m_rankingWaitPrefab = null;
        [SerializeField]
        private Transform m_rankingRootTransform = null;
        /// <summary>
        /// Slot parents for ranking history items, indexed in the same order as
        /// weekly_ranking_history.
        /// </summary>
        [SerializeField]
        private Transform[] m_rankHistory = null;

        /// <summary>
        /// Null until the request callback stores a response. initialize polls this field.
        /// </summary>
        private PersonalData m_personalData = null;

		/**
		* ウィンドウ共通実装
		*/
		protected override void UiAwake()
        {
            // The request goes out before base.UiAwake, so it is already in flight when
            // preparation starts polling.
            request_personal_data();
			base.UiAwake();
		}

		/**
		* 準備開始
		*/
		protected override void onStartPreparing()
        {
            base.StartCoroutine(initialize());
		}

        // 賞
        public void OnPushAward()
        {
            // Pushes the awards window and gives it the current user's id.
            UiHandle handle = UiManager.CommandReq(UiManager.eCommand.Push, this.m_awardPrefab);
            HomeAwards content = handle.InstanceAs<HomeAwards>();
            content.userID = PorthosComm.userData.user_id;
        }

        //--- function
        // 個人データ要求リクエスト
        private void request_personal_data()
        {
            // Uses a SimServerComm already attached to this GameObject. initialize reads the same
            // component's isCommunicating.
            SimServerComm comm = this.GetComponent<SimServerComm>();
			comm.RequestComm(GameUserPersonalDataRequest.Create(0),
                (bool success, ServerWebResponse response)=>
                {
                    GameUserPersonalDataResponse myRes = null;
                    // A failed request, or a response of another type, leaves m_personalData null,
                    // which initialize treats as no data.
                    if(success == true)
                    {
                        myRes = response as GameUserPersonalDataResponse;
                    }
                    if(myRes != null)
                    {
                        // 個人データ更新
                        this.m_personalData = myRes.personal_data;
                    }
                }
			);
        }

        private IEnumerator initialize()
        {
            while(this.m_personalData == null)
            {
                // If communication has stopped and no data arrived, preparation ends without
                // touching any label.
                if(this.GetComponent<SimServerComm>().isCommunicating == false)
                {
                    this.selfPrepared = true;
                    yield break;
                }
                yield return null;
            }

            UserData userData = PorthosComm.userData;
            List<CharacterData> characterDataList = PorthosComm.ownCharacterDataList;
            int charaId = userData.use_character_id;
            CharacterBase characterBase = PorthosComm.GetCharacterBase(charaId);
            // The level shown comes from the owned-character record whose character_id matches the
            // character in use.
            int charaIndex = characterDataList.FindIndex(d => d.character_id == charaId);
            CharacterData characterData = characterDataList[charaIndex];

            CommonContainer.SetSpriteName(this.m_castAdd, characterBase.sprite_id);
            CommonContainer.SetSpriteName(this.m_castMul, characterBase.sprite_id);

            this.m_playerName.text = FontUtil.ReplaceUndrawable<Font>(this.m_playerName.trueTypeFont, userData.name, '?');
            this.m_playerLevel.text = ("Lv." + userData.player_rank.ToString());
            this.m_castName.text = characterBase.name;
            this.m_castLevel.text = ("Lv." + characterData.lv.ToString());

            // The awards button is enabled only on the path where data was received.
            this.m_awardButton.isEnabled = true;

            // "#,0" groups thousands with no decimals, so 1234567 becomes "1,234,567". The
            // separator follows the current culture.
            this.m_highScore.text = userData.score.ToString("#,0");
            this.m_totalPlay.text = this.m_personalData.play_count.ToString("#,0");
            this.m_maxCombo.text = this.m_personalData.max_combo.ToString("#,0");
            // The owned-cast count is the size of the cached list, not a value from the response.
            this.m_ownCasts.text = characterDataList.Count.ToString("#,0");
            this.m_cleardMissions.text = this.m_personalData.clear_mission_num.ToString("#,0");            

            bool needRankingWait = false;
            RankingHistory[] historyList = null;
            // 先週と先々週
            historyList = this.m_personalData.weekly_ranking_history;
            // A null or empty history shows the waiting placeholder instead of rank items.
            if (historyList == null || historyList.Length == 0)
            {
                needRankingWait = true;
            }
            else
            {
                int past = 0;
                foreach (var history in historyList)
                {
                    // Entry n is placed under m_rankHistory[n]: the first entry goes to slot 0 and
                    // the second to slot 1.
                    var personalDataRankItem = SingletonBase<Framework.UiManager>.Instance.Instantiate(this.m_rankingHistoryItemPrefab, "personal_data", this.m_rankHistory[past]);
                    HomePersonalDataRankItem item = personalDataRankItem.GetComponent<HomePersonalDataRankItem>();
                    item.SetParameters(history);
                    past++;
                }
            }

            if (needRankingWait)
            {
                SingletonBase<Framework.UiManager>.Instance.Instantiate(this.m_rankingWaitPrefab, "personal_data", this.m_rankingRootTransform);
            }

            this.selfPrepared = true;
        }
	}
}// namespace Telrorex
