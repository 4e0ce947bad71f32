/*
 * Runs the result screen shown after a play. co_Prepare reads the play's outcome from
 * HomeResultManager, fills the bonus and play-data labels, and waits until the window is open. It
 * then animates the score and coin counters and the experience bar, and finally opens a fixed
 * sequence of overlay windows, each chosen by a flag. Each overlay sets m_pauseCoroutine and waits
 * in coroutine_pause until OnUiWindowWake clears it, so overlays open strictly one after another.
 * Buttons stay disabled until that chain ends, and check_retry_button must run first because the
 * end of the chain reads the m_reserveHidePause flag it sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using eBEGINNER_TUTORIAL_TYPE = Telrorex.Network.GameDef.eBEGINNER_TUTORIAL_TYPE;

namespace Telrorex
{
	public class HomeResult : UiWindow
	{
        #region define
		/// <summary>
		/// Inspector-filled labels of the bonus tab. m_acquisitionCoin counts up to the coin total
		/// minus the friend bonus, and the friend bonus is shown on its own in
		/// m_acquisitionCoinBonus.
		/// </summary>
		[Serializable]
		public class bonus_t
		{
			public GameObject               m_root;
			public UILabel                  m_levelBonus;
			public UILabel                  m_levelBonusPercent;
			public UILabel                  m_itemBonus;
			public UILabel                  m_itemBonusPercent;
			public UILabel                  m_roomBonus;
			public UILabel                  m_roomBonusPercent;
			public Framework.IntegerAnimator
			                                m_acquisitionCoin;
			public UILabel                  m_acquisitionCoinBonus;
			public UILabel                  m_acquisitionCoinBonusPercent;
		}
		/// <summary>
		/// Five labels for one column of play statistics, filled by set_play_data either as plain
		/// integers or as hundredths shown with one decimal.
		/// </summary>
		[Serializable]
		public class score_t
		{
			public UILabel                  combo;
			public UILabel                  missmatch;
			public UILabel                  fever;
			public UILabel                  skill;
			public UILabel                  spmatch;
		}
		/// <summary>
		/// Play-data tab: m_thistimeScores always shows this play, and m_switchScores shows either
		/// the average or the maximum, chosen by m_isPlayDataMax.
		/// </summary>
		[Serializable]
		public class playdata_t
		{
			public GameObject               m_root;
			public UILabel                  m_switchButtonText;
			public score_t                  m_thistimeScores;
			public score_t                  m_switchScores;
			public UILabel                  m_spTime;
			public UILabel                  m_spMagnet;
			public UILabel                  m_spPinball;
		}
		/// <summary>
		/// Settings for the experience-bar particles. m_expAddSpeed is the share of a full bar
		/// added per second, and m_efcInterval is the gap in seconds between particles while the
		/// bar fills. m_efcAmount sets how many particles the run aims for in total, and the goal
		/// prefab is spawned when the last particle arrives.
		/// </summary>
		[Serializable]
		public class lvup_t
		{
			public GameObject               m_efcPrefab;
			public Transform                m_startPos;
			public Transform                m_ctrlPos1;
			public Transform                m_ctrlPos2;
			public Transform                m_goalPos;
			public float                    m_expAddSpeed;
			public int                      m_efcAmount;
			public float                    m_efcInterval;
			public GameObject               m_efcGoalPrefab;
		}
        #endregion
		#region variable
		[Header("- ScoreAnimation")]
		public Framework.LongIntegerAnimator    m_score;
		
		[Header("- HighScore")]
		public UILabel                          m_highScore;
		
		[Header("- TabButtons")]
		public GameObject                       m_yajiBonus;
		public UIButton                         m_buttonBonus;
		public GameObject                       m_yajiPlayData;
		public UIButton                         m_buttonPlayData;
		public GameObject                       m_noticePlaydata;
        
        [Header("- Bonus")]
        public bonus_t                          m_bonus;
        [Header("- PlayData")]
        public playdata_t                       m_playdata;

		[Header("- Level Up")]
		public lvup_t                           m_lvup;

		[Header("- Result Overlay Prefab")]
		public GameObject                       m_highScoreLvUpPrefab;    // ハイスコア更新 & プレイヤーレベルアップ演出
		public GameObject                       m_rankUpPrefab;           // ランキングアップ演出
		public GameObject                       m_dailyMissionClearPrefab;// デイリーミッションクリア演出
		public GameObject                       m_posterSelectPrefab;     // ポスター化キャラ選択演出
		public GameObject                       m_limitMissionClearPrefab;// 限界突破ミッションクリア演出
		public GameObject                       m_allCriticMissionClearPrefab; // 全任務クリア演出
		public GameObject						m_beginnerMissionClearPrefab;  // 新任務クリア演出
		public GameObject						m_reviewStagePrefab;           // 再チャレンジステージ初回クリア演出
		public GameObject                       m_firstInformationPrefab;      // はじめてのミッションスタート演出
		[Space(8)]
		public GameObject                       m_collectionGetPrefab;    // コラボ開催記念：プレミアム書き下ろしSS開封演出
		public GameObject                       m_collectionListPrefab;   // コラボ開催記念：SS一覧演出
		public GameObject                       m_collectionCompletePrefab;// コラボ開催記念：プレミアム書き下ろしSSコンプリート演出
		[Space(8)]
		public GameObject	                    m_prereleaseCompletionPrefab;
		public GameObject                       m_prereleaseScoutPrefab;
		[Space(8)]
		public GameObject                       m_invitationSuccessPrefab;  // ヒロバギフト獲得演出
		public GameObject                       m_invitationFailurePrefab;  // ヒロバギフト獲得失敗演出
		[Space(8)]
		public GameObject                       m_newCastGetPrefab;         // 新キャラ獲得演出
		[Space(8)]
		public GameObject                       m_travelResultPrefab;       // トラベルイベント結果
		
		[Header("- CharacterPiece")]
		public UISprite                         m_leaderAdd;
		public UISprite                         m_leaderMul;
		
		[Header("- Retry")]
		public GameObject                       m_retryButtonObj;
		
		[Header("- Share")]
		public GameObject                       m_buttonShareObject;
		
		[Header("- PointAdvice")]
		[ArrayEnumLabel(typeof(eBEGINNER_TUTORIAL_TYPE))]
		public string[]							m_pointTypes;
		
		/// <summary>
		/// Set to true just before waiting on an overlay. coroutine_pause spins while it is true,
		/// and OnUiWindowWake clears it, which releases the wait.
		/// </summary>
		private bool                            m_pauseCoroutine;
		
        /// <summary>
        /// Set by check_retry_button. When true, the end of co_Prepare disables the retry button
        /// and overwrites the info window's close text.
        /// </summary>
        private bool                            m_reserveHidePause;
        /// <summary>
        /// Cleared before the final particle burst and set by callbackOnGoal, so coroutine_add_exp
        /// can tell whether the last particle has already reached its goal.
        /// </summary>
        private bool                            m_invokedLastEffect;
        
        private bool                            m_isPlayData;
        private bool                            m_isPlayDataMax;
		#endregion
		
		#region unityMono
		protected override void UiAwake()
		{
			base.UiAwake();
		}
		/// <summary>
		/// The preparation coroutine sets selfPrepared itself after a one-second delay, and only
		/// then waits for the window to open.
		/// </summary>
		protected override void onStartPreparing()
		{
			StartCoroutine(co_Prepare());
		}
		protected override void UiStart()
		{
		}

		protected override void UiUpdate()
		{
		}
		
		/// <summary>
		/// Hides the home arrow object, if there is one, when this window is destroyed.
		/// </summary>
		protected override void UiOnDestroy()
		{
			GameObject arrow = HomeManager.Instance.arrorObj;
			if(arrow != null) {
				arrow.SetActive(false);
			}
		}
		
		/// <summary>
		/// Marks the result manager for a retry when it exists, then requests that this UI be
		/// popped.
		/// </summary>
		public void OnRetry()
		{
			if(HomeResultManager.Instance != null) {
				HomeResultManager.Instance.m_isRetry = true;
			}
			HomeManager.PopUiReq();
		}

		public void OnShareButton()
		{
			StartCoroutine(co_post_sns());
		}

		/// <summary>
		/// Switching tabs only does work when the other tab is active, so pressing the current tab
		/// again changes nothing.
		/// </summary>
		public void OnPushBonusButton()
		{
			if(m_isPlayData) {
				close_playdata_scroll();
			}
		}

		public void OnPushPlayData()
		{
			if(!m_isPlayData) {
				open_playdata_scroll();
			}
		}

		/// <summary>
		/// Flips between maximum and average, then redraws only the switchable column.
		/// </summary>
		public void OnPushMax()
		{
			m_isPlayDataMax ^= true;
			switch_average_or_max_data();
		}
		public void OnPushPoint()
		{
			open_point_window(eBEGINNER_TUTORIAL_TYPE.NONE);
		}
		#endregion
		
		#region UiWindow
		/// <summary>
		/// Waking releases any pending coroutine_pause wait and re-enables effects, so returning
		/// from an overlay lets co_Prepare continue.
		/// </summary>
		private void OnUiWindowWake()
		{
			m_pauseCoroutine = false;
			SetEffectEnable(true);
		}
		
		/// <summary>
		/// Sleeping while an overlay covers this window re-arms the pause and stops effects.
		/// </summary>
		private void OnUiWindowSleep()
		{
			m_pauseCoroutine = true;
			SetEffectEnable(false);
		}
		#endregion
		
		/// <summary>
		/// Both animators restart from 0. The score counts to the play's score, and the coin
		/// counter counts to coin minus friend_bonus. A left mouse button press ends both
		/// animations at their final values, and the loop exits on the first frame where neither is
		/// still animating.
		/// </summary>
		private IEnumerator coroutine_add_score(Network.ScoreData in_scoreData, Network.CoinData in_coinData)
		{
			m_score.Show();
			m_score.Value = m_bonus.m_acquisitionCoin.Value = 0;
			m_score.Begin(in_scoreData.score);
			m_bonus.m_acquisitionCoin.Begin(in_coinData.coin - in_coinData.friend_bonus);
			
			while(true) {
				// タップで全表示
				if(Input.GetKeyDown(KeyCode.Mouse0)) {
					m_score.End();
					m_bonus.m_acquisitionCoin.End();
				}
				if(!m_score.Animated && !m_bonus.m_acquisitionCoin.Animated) {
					break;
				}
				yield return null;
			}
		}
		
		/// <summary>
		/// Animates the level icon from the old rank and experience to the new ones. For example,
		/// with rank 3 and 50 of 200 experience (ratio 0.25) going to rank 4 and 30 of 300 (ratio
		/// 0.1), the first loop fills the bar to 1.0, raises the level to 4, pauses 0.2 s and
		/// resets the bar to 0. The second loop then fills it to 0.1. At level 1 the fill runs ten
		/// times faster.
		/// </summary>
		private IEnumerator coroutine_add_exp(Network.PlayerRank in_playerRank)
		{
			// ランクとEXPに変化が無い場合は、演出しない
			if(in_playerRank.before_rank == in_playerRank.after_rank && in_playerRank.before_exp == in_playerRank.after_exp) {
				yield break;
			}

			int target_level = in_playerRank.after_rank;
			int current_level = in_playerRank.before_rank;
			float current_ratio = 0.0f;
            float exp_add_speed = m_lvup.m_expAddSpeed;
            if(current_level == 1) {
                exp_add_speed *= 10.0f;
            }

			// A need of zero or less keeps the starting ratio at 0 instead of dividing by it.
			if(in_playerRank.before_need_exp > 0) {
				current_ratio = (float)in_playerRank.before_exp / in_playerRank.before_need_exp;
			}

			// 1発目のエフェクトカウンタは0.0にしておく
			float efc_counter = 0.0f;
			// Particles emitted while the bar fills count this down and can push it below zero.
			// The first emission is marked as first because the counter still equals the initial
			// value.
			int efc_amount_initial = m_lvup.m_efcAmount - 1;	// 演出完了条件用の初期エフェクト数
			int efc_amount_remain = efc_amount_initial;			// 生成したエフェクト数カウンター

			while(current_level < target_level) {
				// 経験値ゲージ加算
				float add_ratio = exp_add_speed * Util.deltaTime;
				current_ratio += add_ratio;

				// まだレベルアップする場合
				if(current_ratio >= 1.0f) {
					// The icon is updated with the already raised level and a full bar. After the
					// pause below, the bar restarts from 0, and any overshoot past 1.0 is dropped.
					current_ratio = 1.0f;
					current_level++;
				}

				// アイコンに反映
				HomeStatus.SetLevel(current_level, current_ratio);
				
				// エフェクト生成処理
				efc_counter -= Util.deltaTime;
				if(efc_counter <= 0.0f) {
					create_effect(efc_amount_remain == efc_amount_initial);
					efc_counter = m_lvup.m_efcInterval;
					efc_amount_remain--;
				}

				// まだレベルアップする場合
				if(current_ratio >= 1.0f) {
					yield return new WaitForSeconds(0.2f);	// レベルが上がると少し止まる (演出)
					current_ratio = 0.0f;
				} else {
					yield return null;
				}
			}
			
			// レベル加算と経験値加算が同時に終わるとは限らない
			// or レベルアップしないかもしれない

			float target_ratio = 0.0f;
			// If the first loop ended at the target level, this loop fills the remaining part of
			// the bar. With no level change it does all of the filling.
			if(in_playerRank.after_need_exp > 0) {
				target_ratio = (float)in_playerRank.after_exp / in_playerRank.after_need_exp;
			}
			
			while(current_ratio < target_ratio) {
				// 経験値ゲージ加算
				float add_ratio = exp_add_speed * Util.deltaTime;
				current_ratio += add_ratio;

				// 規定値を超えた場合は終端に止めておく
				if(current_ratio >= target_ratio) {
					current_ratio = target_ratio;
				}
				
				// アイコンに反映
				HomeStatus.SetLevel(current_level, current_ratio);
				
				// エフェクト生成処理
				efc_counter -= Util.deltaTime;
				if(efc_counter <= 0.0f) {
					create_effect(efc_amount_remain == efc_amount_initial);
					efc_counter = m_lvup.m_efcInterval;
					efc_amount_remain--;
				}

				// フレーム待機
				yield return null;
			}
			
			// 到達演出
			
			m_invokedLastEffect = false;
			
			// 初期生成数が足りないことがある
			if(efc_amount_remain <= 0) {
                // At least one final particle is always emitted, so the last one can carry the
                // goal callback.
                efc_amount_remain = 1;
            }
			
			// Setting the counter to 0 after each emission makes the next frame emit again, so the
			// remaining particles go out one per frame. The one that brings the count to 0 gets
			// is_last and plays its sound. For example, with m_efcAmount 5 and 2 particles already
			// emitted, the count is 2, so two more go out.
			while(efc_amount_remain > 0) {
                // エフェクト生成処理
                efc_counter -= Util.deltaTime;
                if(efc_counter <= 0.0f) {
                    efc_amount_remain--;
                    create_effect(efc_amount_remain == (efc_amount_initial - 1), efc_amount_remain == 0);
                    efc_counter = 0.0f;
                }
                yield return null;
            }
			
			// returnの後にDestroyされる場合があるので、ここで1フレームWaitが必要
			if(!m_invokedLastEffect) {
				// Waits a single frame only, whether or not the last particle has reached its goal
				// by then.
				yield return null;
			}
		}

		/// <summary>
		/// エフェクト生成処理
		/// </summary>
		/// <param name="is_first">初期化フラグ</param>
		/// <param name="is_last">最終フラグ</param>
		private void create_effect(bool is_first = false, bool is_last = false)
		{
			// レベルアイコンの位置が取得出来ない場合は、初期設定位置を使用
			Transform goal_trans = HomeStatus.lvupEfcGoalPos;
			// Falls back to the configured goal transform when the level icon gives none.
			if(goal_trans == null) {
				goal_trans = m_lvup.m_goalPos;
			}

			GameObject obj = Framework.UiManager.Instance.InstantiateByPool(m_lvup.m_efcPrefab, Framework.UiManager.TAG_DEFAULT);
			EfcMove efc_move = obj.GetComponent<EfcMove>();
			// Each particle gets its own small random offset on all four curve points, so
			// particles from the same position follow slightly different paths.
			Vector3 randomize_offset_1 = UnityEngine.Random.insideUnitCircle * 0.1f;
			Vector3 randomize_offset_2 = UnityEngine.Random.insideUnitCircle * 0.1f;
			Vector3 randomize_offset_3 = UnityEngine.Random.insideUnitCircle * 0.1f;
			Vector3 randomize_offset_4 = UnityEngine.Random.insideUnitCircle * 0.05f;
			efc_move.Initialize(
				m_lvup.m_startPos.position + randomize_offset_1,
				m_lvup.m_ctrlPos1.position + randomize_offset_2,
				m_lvup.m_ctrlPos2.position + randomize_offset_3,
				goal_trans.position + randomize_offset_4
			);
			
			// ゴールした時の SE は最初と最後だけ出しておく
			if(!is_first && !is_last) {
				// Only the first and last particles keep their arrival sound, which avoids a sound
				// for every particle.
				efc_move.m_se_id = sound.eSE_ID.None;
			}
			if(is_last){
				efc_move.delegateOnGoal += callbackOnGoal;
			}

		}

		private void callbackOnGoal(){
				// Spawns the arrival effect from the pool and records that the last particle has
				// landed.
				Framework.UiManager.Instance.InstantiateByPool(m_lvup.m_efcGoalPrefab, Framework.UiManager.TAG_DEFAULT);
				m_invokedLastEffect = true;
		}
		/// <summary>
		/// Returns on the first frame where m_pauseCoroutine is false, so callers must set it to
		/// true before starting this.
		/// </summary>
		private IEnumerator coroutine_pause()
		{
			while(m_pauseCoroutine) {
				yield return null;
			}
		}
		
		private IEnumerator co_Prepare()
		{
			// Both leader sprites show the current character's sprite, and only when the comm
			// object exists.
			if(PorthosComm.Exists) {
				CommonContainer.SetSpriteName(m_leaderAdd, PorthosComm.currentCharacterBase.sprite_id);
				CommonContainer.SetSpriteName(m_leaderMul, PorthosComm.currentCharacterBase.sprite_id);
			}
			
			// Starts on the bonus tab, matching close_playdata_scroll, and also shows the notice
			// badge on the play-data tab.
			m_playdata.m_root.SetActive(false);
			m_yajiBonus.SetActive(true);
			m_buttonBonus.normalSprite = "home_tab01";
			
			m_yajiPlayData.SetActive(false);
			m_buttonPlayData.normalSprite = "home_tab00";
			m_noticePlaydata.SetActive(true);
			
			bool is_high_score = false;
			bool is_player_level_up = false;
			bool is_rank_up_friend = false;
			bool is_rank_up_rival = false;
			bool is_daily_mission_clear = false;
			bool is_limit_mission_clear = false;
			int[] new_cast_list = null;
			bool is_all_critic_mission_clear = false;
			bool is_beginner_mission_clear = false;
			bool is_review_stage_first_clear = false;
			bool is_collection_event_get = false;
			bool is_prerelease_event_clear = false;
			bool is_invitation_play = false;
			bool is_poster_mission_clear = false;
			bool is_travel_event = false;
			bool is_first_mission_clear_now = false;
			bool is_point_advice = false;
            
			// ボタン入力を拒否
			Util.SetEnableButtons(gameObject, false, false);
			
			Network.ScoreData score_data;
			Network.CoinData coin_data;
            Network.PlayerRank player_rank;
            
            if(HomeResultManager.Exists) {
                HomeResultManager result = HomeResultManager.Instance;
                score_data = result.scoreData;
                coin_data = result.coinData;
                player_rank = result.playerRank;
                is_high_score = result.isHighScore;
                is_player_level_up = result.isPlayerLevelUp;
                is_rank_up_friend = result.isFriendRankUp;
                is_rank_up_rival = result.isRivalRankUp;
                is_daily_mission_clear = result.isDailyMissionClear;
                is_limit_mission_clear = result.isLimitMissionClear;
                new_cast_list = result.newCharacterIdList;
                is_all_critic_mission_clear = result.isAllCriticMissionClear;
                is_beginner_mission_clear = result.isBeginnerMissionClear;
                is_review_stage_first_clear = result.isReviewStageFirstClear;
                is_poster_mission_clear = result.isPosterMissionClear;
                // 初期ミッションフラグの中で、今回クリアしたものがあるチェック.
                is_first_mission_clear_now = Array.Exists(result.firstMissionClearNowFlagList, (int d)=>{return (d == 1);});

				// COLLECTION and PRIZE_DROP share one check. Only the first drop_data_list entry
				// is read, and it counts as a drop when either its drop list or its bonus list is
				// non-empty.
				switch(PorthosComm.networkData.gameStartData.playingEventType)
				{
					case Network.GameDef.eEVENT_TYPE.COLLECTION:
					case Network.GameDef.eEVENT_TYPE.PRIZE_DROP:
						Network.CollectionEventDrop event_drop = HomeResultManager.Instance.collectionEventDrop;
						if(event_drop != null && event_drop.drop_data_list != null && event_drop.drop_data_list.Length > 0) {
							int[] drop_array = event_drop.drop_data_list[0].drop_list;
							int[] bonus_array = event_drop.drop_data_list[0].bonus_list;
							is_collection_event_get = (drop_array != null && drop_array.Length > 0) || (bonus_array != null && bonus_array.Length > 0);
						}
						break;
					
					case Network.GameDef.eEVENT_TYPE.PRE_RELEASE:
						// Counts as cleared whenever is_clear differs from NO.
						is_prerelease_event_clear = (result.prereleaseEventResult.is_clear != Network.GameDef.eIS_PREMIUM_SUBSCRIBER.NO);
						break;

					case Network.GameDef.eEVENT_TYPE.TRAVEL:
						is_travel_event = true;
						break;
				}


                is_invitation_play = result.isInvitationPlay;
                is_point_advice = (result.beginnerTutorialType != eBEGINNER_TUTORIAL_TYPE.NONE);
            } else {
                // Without a result manager the defaults show zero values, and every flag stays
                // false, so no overlay opens.
                score_data = new Network.ScoreData();
                coin_data = new Network.CoinData();
                player_rank = new Network.PlayerRank();
            }
            // Must run before the chain ends, because the end reads the m_reserveHidePause flag
            // this sets.
            check_retry_button();


			// 値設定
			m_highScore.text					= score_data.high_score.ToString("#,0");
			m_bonus.m_levelBonus.text			= Util.CommaDelimitedString(score_data.score_lv_bonus);
			// The stored percentage is divided by 10 before display, for example 250 is shown as
			// (25%). The friend bonus percent below is shown without division.
			m_bonus.m_levelBonusPercent.text	= string.Format("({0:#,0}%)" , score_data.lv_bonus_percent/10);
			m_bonus.m_itemBonus.text			= Util.CommaDelimitedString(score_data.score_item_bonus);
			m_bonus.m_itemBonusPercent.text		= string.Format("({0:#,0}%)" , score_data.item_bonus_percent/10);
			m_bonus.m_roomBonus.text			= Util.CommaDelimitedString(score_data.score_room_item_bonus);
			m_bonus.m_roomBonusPercent.text		= string.Format("({0:#,0}%)" , score_data.room_item_bonus_percent/10);
			
			m_bonus.m_acquisitionCoinBonus.text		= Util.CommaDelimitedString(coin_data.friend_bonus);
			m_bonus.m_acquisitionCoinBonusPercent.text	= string.Format("({0:#,0}%)" , coin_data.friend_bonus_percent);
            // An item bonus rate of 1000 or more colors the coin counter label red.
            if(coin_data.item_bonus_rate >= 1000) {
                UILabel acquisition_coin = m_bonus.m_acquisitionCoin.GetComponent<UILabel>();
                acquisition_coin.color = Color.red;
            }
            
			// Stays hidden until coroutine_add_score shows it and starts counting.
			m_score.Hide();
            set_thistime_data();
            // m_isPlayDataMax starts false, so the average column is shown first.
            switch_average_or_max_data();

			// シーン直後はまだ画面が切り替わり切っていないので少し待つ
			yield return new WaitForSeconds(1.0f);

            // いざシーンが切り替わってから再生しよう
			selfPrepared = true;
			while(!Opened) {
				yield return null;
			}

			// 処理待機
			yield return StartCoroutine(coroutine_add_score(score_data, coin_data));
			yield return StartCoroutine(coroutine_add_exp(player_rank));
			
			bool window_opened = false;
			// Snapshot used at the end to wait for the info window stack to return to this depth.
			int info_stack_depth = UiHomeInfoManager.Instance.StackDepth;
			
			// Without a home manager the whole overlay chain is skipped and buttons are enabled at
			// once.
			if(HomeManager.Instance != null) {
				// ハイスコア更新 or プレイヤーレベルアップしていたら演出
				bool is_high_score_or_level_up = (is_high_score || is_player_level_up);
				// Each overlay block uses the same pattern. The one-second delay happens only
				// before the first overlay opened, later ones follow right away, and each push is
				// followed by a pause wait that lasts until this window wakes again.
				if(is_high_score_or_level_up) {
					yield return new WaitForSeconds(1.0f);
					HomeManager.PushUiReq(m_highScoreLvUpPrefab, Home.ePushUiAction.Overlay);
					window_opened = true;

					m_pauseCoroutine = true;
					yield return StartCoroutine(coroutine_pause());
				}
				
				// ランキングアップ
				if(is_rank_up_friend) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}

					UiWindowFactory.OpenRankingUp(HomeRankingUp.eRankingType.friend, HomeResultManager.Instance.weeklyFriendRankingData);
					window_opened = true;

					// ウインドウが閉じるまで待機
					m_pauseCoroutine = true;
					yield return StartCoroutine(coroutine_pause());
				}
				if(is_rank_up_rival) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}

					UiWindowFactory.OpenRankingUp(HomeRankingUp.eRankingType.rival, HomeResultManager.Instance.weeklyRivalRankingData);
					window_opened = true;

					// ウインドウが閉じるまで待機
					m_pauseCoroutine = true;
					yield return StartCoroutine(coroutine_pause());
				}
				
				// デイリーミッションクリア
				if(is_daily_mission_clear) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}
					HomeManager.PushUiReq(m_dailyMissionClearPrefab, Home.ePushUiAction.Overlay);
					window_opened = true;

					m_pauseCoroutine = true;
					yield return StartCoroutine(coroutine_pause());
				}
				// ポスター化キャラ選択演出
				if(is_poster_mission_clear) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}
					HomeManager.PushUiReq(m_posterSelectPrefab, Home.ePushUiAction.Overlay);
					window_opened = true;

					m_pauseCoroutine = true;
					yield return StartCoroutine(coroutine_pause());
				}
				// 限界突破ミッションクリア
				if(is_limit_mission_clear) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}
					HomeManager.PushUiReq(m_limitMissionClearPrefab, Home.ePushUiAction.Overlay);
					window_opened = true;

					m_pauseCoroutine = true;
					yield return StartCoroutine(coroutine_pause());
					
					// 新キャラ獲得演出
					if(new_cast_list != null && new_cast_list.Length > 0) {
						HomeResultManager result_manager = HomeResultManager.Instance;
						foreach(int new_cast in new_cast_list) {
							result_manager.newCastGetEach = new_cast;
							HomeManager.PushUiReq(m_newCastGetPrefab, Home.ePushUiAction.Overlay);

							m_pauseCoroutine = true;
							yield return StartCoroutine(coroutine_pause());
						}
					}
				}
				// 全任務クリア
				if(is_all_critic_mission_clear) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}
					HomeManager.PushUiReq(m_allCriticMissionClearPrefab, Home.ePushUiAction.Overlay);
					window_opened = true;

					m_pauseCoroutine = true;
					yield return StartCoroutine(coroutine_pause());
				}
				// 新任務クリア
				if(is_beginner_mission_clear) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}
					HomeManager.PushUiReq(m_beginnerMissionClearPrefab, Home.ePushUiAction.Overlay);
					window_opened = true;

					m_pauseCoroutine = true;
					yield return StartCoroutine(coroutine_pause());
				}
				// 再チャレンジステージ初回クリア
				if(is_review_stage_first_clear) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}
					HomeManager.PushUiReq(m_reviewStagePrefab, Home.ePushUiAction.Overlay);
					window_opened = true;

					m_pauseCoroutine = true;
					yield return StartCoroutine(coroutine_pause());
				}
				//はじめてのミッション完了した時の演出
				if(is_first_mission_clear_now) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}
					HomeManager.PushUiReq(m_firstInformationPrefab, Home.ePushUiAction.Overlay);
					window_opened = true; 

					m_pauseCoroutine = true;
					yield return StartCoroutine(coroutine_pause());
				}
				// コラボ開催記念：プレミアム書き下ろしSS開封
				if(is_collection_event_get) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}
					window_opened = true;

					// The collection, pre-release and travel routines do their own pushing and
					// pausing, so there is no pause wait here.
					yield return StartCoroutine(co_collection());
				}
				// プレリリース記念イベント：プレミアム書き下ろしSS開封
				if(is_prerelease_event_clear) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}
					window_opened = true;

					yield return StartCoroutine(routine_prerelease());
				}
				// トラベルイベント
				if(is_travel_event) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}
					window_opened = true;

					yield return StartCoroutine(routine_travel());
				}
				
				// この時点でログアウトしている場合は切断時のトップ表示を表示したくないので抜ける
				if(HomeResultManager.Exists && HomeResultManager.Instance.m_isCommDisconnect) {
					yield break;
                }

				// ヒロバギフト探し当て達成リプレイ
				if(is_invitation_play) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}

					// Only is_success equal to 1 shows the success overlay. Any other value shows
					// the failure overlay.
					if(HomeResultManager.Instance.hirobaPlayResult.is_success == 1) {
						HomeManager.PushUiReq(m_invitationSuccessPrefab, Home.ePushUiAction.Overlay);
					} else {
						HomeManager.PushUiReq(m_invitationFailurePrefab, Home.ePushUiAction.Overlay);
					}
					window_opened = true;

					m_pauseCoroutine = true;
					yield return StartCoroutine(coroutine_pause());
				}
				
				// 任務達成後のリザルトでは初クリアのアドバイスを表示したい
				if(is_point_advice) {
					if(!window_opened) {
						yield return new WaitForSeconds(1.0f);
					}
					open_point_window(HomeResultManager.Instance.beginnerTutorialType);
					window_opened = true;
					
					m_pauseCoroutine = true;
					yield return StartCoroutine(coroutine_pause());
				}
			}
			
			// ボタン入力を許可
			Util.SetEnableButtons(gameObject, true, false);

			// Disables retry, then waits for the info stack to return to the earlier depth for at
			// most 9 frames before overwriting the close text.
			if(m_reserveHidePause) {
                UIButton retry_button = m_retryButtonObj.GetComponentInChildren<UIButton>();
                retry_button.isEnabled = false;
                int escape = 10;
                while(info_stack_depth != UiHomeInfoManager.Instance.StackDepth) {
                    if(--escape <= 0) {
                        break;
                    }
                    yield return null;
                }
                UiHomeInfoManager.Overwrite("INFO_WINDOW_CLOSE_1");
            }
		}
		
		/// <summary>
		/// Swaps in the game-clear event base while the overlays run and restores the saved one
		/// afterwards.
		/// </summary>
		private IEnumerator co_collection()
		{
			// イベント情報を更新をオフにしておく
			Network.EventBase event_base_bak = PorthosComm.networkData.eventBase;
			PorthosComm.networkData.eventBase = HomeStatics.gameClearEventBase;
			
			
			// まとめて開封
			HomeManager.PushUiReq(m_collectionGetPrefab, Home.ePushUiAction.Overlay);
			m_pauseCoroutine = true;
			yield return StartCoroutine(coroutine_pause());
			
			// データをキューから取り出す
			while(true) {
				// データを最後に確認した位置から次に送る
				HomeStatics.EventData.Collection.BoxResult.Dequeue();
				// 次のデータが存在するかチェック
				HomeStatics.collection_box_result_t collection_box_drop_result = HomeStatics.EventData.Collection.BoxResult.current;
				if(collection_box_drop_result == null) {
					break;
				}
				if(collection_box_drop_result.m_status.collection_max <= 0) {
					break;
				}


				// パック一覧を表示
				HomeManager.PushUiReq(m_collectionListPrefab, Home.ePushUiAction.Overlay);
				m_pauseCoroutine = true;
				yield return StartCoroutine(coroutine_pause());

				// コンプリート
				if(collection_box_drop_result.m_status.round_clear > 0) {
					HomeManager.PushUiReq(m_collectionCompletePrefab, Home.ePushUiAction.Overlay);
					m_pauseCoroutine = true;
					yield return StartCoroutine(coroutine_pause());
				}
			}
			
			// イベント情報を更新をオンにしておく
			PorthosComm.networkData.eventBase = event_base_bak;
		}
		
		/// <summary>
		/// The completion overlay always opens. The scout overlay follows only when the event base
		/// exists and is_complete differs from NO.
		/// </summary>
		private IEnumerator routine_prerelease()
		{
			HomeManager.PushUiReq(m_prereleaseCompletionPrefab, Home.ePushUiAction.Overlay);
			m_pauseCoroutine = true;
			yield return StartCoroutine(coroutine_pause());
			
			Network.PreReleaseEventResult event_result = HomeResultManager.Instance.prereleaseEventResult;
			if(event_result != null && event_result.event_base != null && event_result.event_base.is_complete != Network.GameDef.eIS_PREMIUM_SUBSCRIBER.NO) {
				HomeManager.PushUiReq(m_prereleaseScoutPrefab, Home.ePushUiAction.Overlay);
				m_pauseCoroutine = true;
				yield return StartCoroutine(coroutine_pause());
			}
		}
		
		private IEnumerator routine_travel()
		{
			HomeManager.PushUiReq(m_travelResultPrefab, Home.ePushUiAction.Overlay);
			m_pauseCoroutine = true;
			yield return StartCoroutine(coroutine_pause());
		}
		
		/// <summary>
		/// Does nothing without a result manager. A hiroba play hides retry at once. Otherwise
		/// m_reserveHidePause is set in two cases: a completed pre-release event that is both
		/// current and played, or a played TRAVEL, PRIZE_DROP or COLLECTION event that differs from
		/// the current event type.
		/// </summary>
		private void check_retry_button()
		{
			if(!HomeResultManager.Exists) {
				return;
			}
			if(HomeResultManager.Instance.isHirobaPlay) {
				m_retryButtonObj.SetActive(false);
				UiHomeInfoManager.Overwrite("INFO_WINDOW_CLOSE_1");
			} else {
				Network.GameDef.eEVENT_TYPE playing_event_type = PorthosComm.networkData.gameStartData.playingEventType;
				if(PorthosComm.Event.eventType == Network.GameDef.eEVENT_TYPE.PRE_RELEASE && playing_event_type == Network.GameDef.eEVENT_TYPE.PRE_RELEASE) {
					Network.PreReleaseEventResult event_result = HomeResultManager.Instance.prereleaseEventResult;
					if(event_result != null && event_result.event_base != null && event_result.event_base.is_complete != Network.GameDef.eIS_PREMIUM_SUBSCRIBER.NO) {
						m_reserveHidePause = true;
					}
				}
				
				switch(playing_event_type) {
				case Network.GameDef.eEVENT_TYPE.TRAVEL:
				case Network.GameDef.eEVENT_TYPE.PRIZE_DROP:
				case Network.GameDef.eEVENT_TYPE.COLLECTION:
					if(playing_event_type != PorthosComm.Event.eventType) {
						m_reserveHidePause = true;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Disables buttons and hides share, retry and return while the share flow runs, then
		/// restores them. Retry is restored only if it was active before.
		/// </summary>
		private IEnumerator co_post_sns()
		{
			SetEffectEnable(false);
			
			Util.SetEnableButtons(gameObject, false, false);
			m_buttonShareObject.SetActive(false);
            
            bool retry_btn_active = m_retryButtonObj.activeSelf;
            if(retry_btn_active) {
                m_retryButtonObj.SetActive(false);
            }
            returnButton.gameObject.SetActive(false);
            
			yield return StartCoroutine(SNSPostManager.Instance.Post("DIALOG_SHARE_RESULT_TITLE", "DIALOG_SHARE_RESULT_MESSAGE", "DIALOG_SHARE_RESULT_POST_MSG"));
			returnButton.gameObject.SetActive(true);
            if(retry_btn_active) {
				m_retryButtonObj.SetActive(true);
			}
			m_buttonShareObject.SetActive(true);
            Util.SetEnableButtons(gameObject, true, false);

			SetEffectEnable(true);
		}
		
		private void open_playdata_scroll()
		{
			m_yajiBonus.SetActive(false);
			m_buttonBonus.normalSprite = "home_tab00";
			m_yajiPlayData.SetActive(true);
			m_buttonPlayData.normalSprite = "home_tab01";
			// Opening the play-data tab hides the notice badge. close_playdata_scroll never shows
			// it again.
			m_noticePlaydata.SetActive(false);
			
			m_playdata.m_root.SetActive(true);
			m_bonus	.m_root.SetActive(false);
			
			m_isPlayData = true;
		}
		
		private void close_playdata_scroll()
		{
			m_yajiBonus.SetActive(true);
			m_buttonBonus.normalSprite = "home_tab01";
			m_yajiPlayData.SetActive(false);
			m_buttonPlayData.normalSprite = "home_tab00";
			
			m_playdata.m_root.SetActive(false);
			m_bonus	.m_root.SetActive(true);
			
			m_isPlayData = false;
		}
		
		/// <summary>
		/// Fills this play's column and the three special-item counts. Without a result manager the
		/// labels keep their previous text.
		/// </summary>
		private void set_thistime_data()
		{
			if(!HomeResultManager.Exists) {
				return;
			}
			Network.GamePlayData data = HomeResultManager.Instance.playDataNow;
			
			set_play_data(m_playdata.m_thistimeScores, data);
			
			m_playdata.m_spTime   .text = data.user_timeplus.ToString();
			m_playdata.m_spMagnet .text = data.use_magnet.ToString();
			m_playdata.m_spPinball.text = data.use_pinball.ToString();
		}
		
		/// <summary>
		/// The button label is updated even without a result manager. Only the data fill needs the
		/// manager.
		/// </summary>
		private void switch_average_or_max_data()
		{
			m_playdata.m_switchButtonText.text = Localization.Get(m_isPlayDataMax ? "RESULT_PLAYDATA_MAX" : "RESULT_PLAYDATA_AVERAGE");
			
			if(!HomeResultManager.Exists) {
				return;
			}
			Network.GamePlayData data = m_isPlayDataMax ?
				HomeResultManager.Instance.playDataMax :
				HomeResultManager.Instance.playDataAverage;
			
			set_play_data(m_playdata.m_switchScores, data, !m_isPlayDataMax);
		}
		
		/// <summary>
		/// Averages are stored as hundredths and shown with one decimal, so 1234 is shown as 12.3.
		/// Maximum and this-play values are shown as plain integers.
		/// </summary>
		private void set_play_data(score_t in_current_score, Network.GamePlayData in_play_data, bool is_average = false)
		{
			if(is_average) {
				in_current_score.combo    .text = (in_play_data.max_comboo * 0.01f).ToString("F1");
				in_current_score.missmatch.text = (in_play_data.miss_match * 0.01f).ToString("F1");
				in_current_score.fever    .text = (in_play_data.fever     * 0.01f).ToString("F1");
				in_current_score.skill    .text = (in_play_data.use_skill * 0.01f).ToString("F1");
				in_current_score.spmatch  .text = (in_play_data.sp_match  * 0.01f).ToString("F1");
			} else {
				in_current_score.combo    .text = in_play_data.max_comboo.ToString();
				in_current_score.missmatch.text = in_play_data.miss_match.ToString();
				in_current_score.fever    .text = in_play_data.fever    .ToString();
				in_current_score.skill    .text = in_play_data.use_skill.ToString();
				in_current_score.spmatch  .text = in_play_data.sp_match .ToString();
			}
		}
		
		/// <summary>
		/// Looks up the URL key for the type, resolves it through the common URL helper, and opens
		/// a web view parented to this window in the middle panel.
		/// </summary>
		private void open_point_window(eBEGINNER_TUTORIAL_TYPE in_type)
		{
			// 渡されたパラメータからURLを開く
			string url = m_pointTypes[(int)in_type];
			Transform parent = gameObject.transform;
			UiWindowFactory.OpenWebView(Localization.Get("RESULT_POINT"), PorthosComm.networkData.GetCommonURL(url), "INFO_WINDOW_CLOSE_1", false, parent, Framework.UiManager.ePanel.Middle);
		}
	}
}
