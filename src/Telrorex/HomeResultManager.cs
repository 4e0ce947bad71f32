/*
 * Runs the sequence after a game finishes. At awake it takes the game-clear response from
 * HomeStatics and exposes its parts as read-only properties, then steps a TinyMode state machine
 * from Update. The steps wait for home initialization and the fade, then open the result dialogs
 * one at a time. Each time a pushed dialog closes, OnUiWindowWake picks the next dialog or moves
 * to md_close, which either starts a retry or pops this UI. Tutorial plays skip the dialogs
 * entirely, and on destroy the stored response is cleared and the home buttons are restored.
 */
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	/// <summary>
	/// ゲーム終了処理管理
	/// </summary>
	public class HomeResultManager : SingletonBase<HomeResultManager>
	{
		/// <summary> ダイアログの Prefabs </summary>
		[ArrayEnumLabel( typeof( eInfoPrefab ) )]
		public GameObject[] m_infoPrefabs;

		/// <summary>
		/// Prefabs pushed by md_close when retrying: the retry window when there is enough stamina,
		/// and the no-life window when there is not.
		/// </summary>
		[Header( "- Prefabs" )]
		/// <summary> リトライ確認ウインドウ </summary>
		public GameObject m_retryWindowPrefab;
		/// <summary> リトライIN時のcostガチャ（8時クリア見逃し補填用） </summary>
		public GameObject m_gachaWindowPrefab;
		/// <summary> ライフ無しウインドウ </summary>
		public GameObject m_noLifePrefab;


		/// <summary> リトライを促す </summary>
		public bool m_isRetry;
		/// <summary> 通信切断 </summary>
		public bool m_isCommDisconnect;

		/// <summary> サーバから受け取ったCoinData </summary>
		public CoinData coinData { get { return m_game_clear_response.coin; } }
		/// <summary> サーバから受け取ったPlayerRank </summary>
		public PlayerRank playerRank { get { return m_game_clear_response.player_rank; } }
		/// <summary> サーバから受け取ったCharacterLevel </summary>
		public CharacterLevel[] characterLevelList { get { return m_game_clear_response.character_level_list; } }
		/// <summary> サーバから受け取ったScoreData </summary>
		public ScoreData scoreData { get { return m_game_clear_response.score; } }
		/// <summary> サーバから受け取ったウィークリーフレンド RankingTable </summary>
		public RankingTable weeklyFriendRankingData { get { return m_game_clear_response.weekly_ranking; } }
		/// <summary> サーバから受け取ったウィークリーライバル RankingTable </summary>
		public RankingTable weeklyRivalRankingData { get { return m_game_clear_response.rival_ranking; } }

		//デイリーミッションやクリアミッション
		/// <summary> サーバから受け取ったクリアレギュラーミッションリスト </summary>
		public MissionData[] clearRegularMissionList { get { return m_game_clear_response.clear_regular_mission_list; } }
		/// <summary> サーバから受け取ったクリアデイリーミッションリスト </summary>
		public MissionData[] clearDailyMissionList { get { return m_game_clear_response.clear_daily_mission_list; } }
		/// <summary> サーバから受け取ったクリア限定ミッションリスト </summary>
		public MissionData[] clearLimitedMissionList { get { return m_game_clear_response.clear_limited_mission_list; } }
		/// <summary> サーバから受け取ったクリア初心者ミッションリスト </summary>
		public MissionData[] clearBeginnerMissionList { get { return m_game_clear_response.clear_beginner_mission_list; } }

		/// <summary> サーバから受け取った次の初心者ミッション </summary>
		public MissionData nextBeginnerMission { get { return m_game_clear_response.next_beginner_mission; } }
		/// <summary> サーバから受け取ったクリティックイベント情報 </summary>
		public CriticEventComplete criticEventInfo { get { return m_game_clear_response.critic_event_complete; } }

		/// <summary> サーバから受け取ったサブミッション達成情報 </summary>
		public ClearSubMissionData[] clearSubMissionDataArray { get { return m_game_clear_response.clear_sub_mission_list; } }

		/// <summary> サーバから受け取ったコレクションイベント情報 </summary>
		public CollectionEventDrop collectionEventDrop { get { return m_game_clear_response.collection_event_drop; } }

		/// <summary> サーバから受け取った復習ステージ情報 </summary>
		public ReviewStageInfo reviewStageInfo { get { return m_game_clear_response.review_stage_info; } }

		/// <summary> 事前登録イベント </summary>
		public PreReleaseEventResult prereleaseEventResult { get { return m_game_clear_response.pre_release_event_result; } }

		/// <summary> ハイスコア更新がされたかどうか </summary>
		public bool isHighScore { get { return m_game_clear_response.score.update_high_score > 0; } }
		/// <summary> プレイヤーランク更新がされたかどうか </summary>
		public bool isPlayerLevelUp { get { return playerRank.after_rank > playerRank.before_rank; } }
		/// <summary> フレンドランク更新がされたかどうか </summary>
		public bool isFriendRankUp { get { return DipSwitchPorthos.Instance[DipSwitchPorthos.eDIP_MYPAGE.FORCE_RANKING_UP] || ( weeklyFriendRankingData.now_ranking < weeklyFriendRankingData.before_ranking ); } }
		/// <summary> ライバルランク更新がされたかどうか </summary>
		public bool isRivalRankUp { get { return DipSwitchPorthos.Instance[DipSwitchPorthos.eDIP_MYPAGE.FORCE_RANKING_UP] || ( weeklyRivalRankingData.now_ranking < weeklyRivalRankingData.before_ranking ); } }
		/// <summary> デイリーミッションをクリアしたかどうか </summary>
		public bool isDailyMissionClear { get { return clearDailyMissionList.Length > 0; } }
		/// <summary> リミットミッションをクリアしたかどうか </summary>
		public bool isLimitMissionClear { get { return clearLimitedMissionList.Length > 0; } }
		/// <summary> 初心者ミッションをクリアしたかどうか </summary>
		public bool isBeginnerMissionClear { get { return clearBeginnerMissionList.Length > 0; } }
		/// <summary> クリティックミッションを全てクリアしたかどうか </summary>
		public bool isAllCriticMissionClear { get { return criticEventInfo.is_complete == 1; } }
		/// <summary> 復習ステージを初めてクリアしたかどうか </summary>
		public bool isReviewStageFirstClear{ get { return m_game_clear_response.is_first_start_review_stage == 1;} }

		/// <summary> ヒロバプレイだったかどうか </summary>
		public bool isHirobaPlay { get { return m_game_clear_response.hiroba_play_result.rule_category != 0; } }
		/// <summary> 招待プレイだったかどうか </summary>
		public bool isInvitationPlay { get { return m_game_clear_response.hiroba_play_result.rule_category == 1; } }
		/// <summary> 招待プレイ結果情報 </summary>
		public HirobaPlayResult hirobaPlayResult { get { return m_game_clear_response.hiroba_play_result; } }

		/// <summary> 新キャラクター情報 </summary>
		public int[] newCharacterIdList { get { return m_game_clear_response.new_character_id_list; } }
		/// <summary>
		/// A plain counter stored here rather than in the response. It starts at 0 and is changed
		/// only through newCastGetEach.
		/// </summary>
		int m_new_cast_get_each = 0;
		public int newCastGetEach { get { return m_new_cast_get_each; } set { m_new_cast_get_each = value; } }

		/// <summary> ポスター情報 リストでやってくるが、それは将来のためであり、現在は常に1枚のみしか届かないことを要注意。 </summary>
		public PosterData[] activePosterDataList { get { return m_game_clear_response.active_poster_list; } }
		/// <summary> いままさに回収されたポスター </summary>
		public bool isPosterMissionClear {
			get {
				// Every level is checked for null and length, so a response without posters yields
				// false instead of throwing. Only the first poster's cleared missions are
				// examined.
				return m_game_clear_response.active_poster_list != null &&
					m_game_clear_response.active_poster_list.Length > 0 &&
					m_game_clear_response.active_poster_list[ 0 ].clear_mission_id_list != null &&
					m_game_clear_response.active_poster_list[ 0 ].clear_mission_id_list.Length > 0;
			}
		}

		/// <summary>  ステージ旅行イベント情報 </summary>
		public TravelEventStageData travelEventStageData { get { return m_game_clear_response.travel_stage_data; } }

		/// <summary> プレイデータ（今回） </summary>
		public GamePlayData playDataNow { get { return m_game_clear_response.play_data_now; } }
		/// <summary> プレイデータ（平均） </summary>
		public GamePlayData playDataAverage { get { return m_game_clear_response.play_data_average; } }
		/// <summary> プレイデータ（最大） </summary>
		public GamePlayData playDataMax { get { return m_game_clear_response.play_data_max; } }

		/// <summary> 初回ミッションを全て回収した瞬間かどうか </summary>
		public bool isFirstMissionClearAll { get { return m_game_clear_response.is_first_mission_clear_all == 1; } }

		/// <summary> 初回スタードライ贈呈ステージフラグリスト </summary>
		public int[] firstMissionClearFlagList { get { return m_game_clear_response.first_mission_clear_flg_list; } }

		/// <summary> 初回スタードライ贈呈のため現在ステージフラグリスト </summary>
		public int[] firstMissionClearNowFlagList { get { return m_game_clear_response.first_mission_clear_now_flg_list; } }

		/// <summary> チュートリアルだったかどうか </summary>
		public bool isTutorial { get { return m_game_clear_response.is_tutorial == 1; } }
		/// <summary> 強制開始させるチュートリアルの種類 </summary>
		public GameDef.eBEGINNER_TUTORIAL_TYPE beginnerTutorialType { get { return (GameDef.eBEGINNER_TUTORIAL_TYPE)m_game_clear_response.force_disp_beginner_tutorial; } }

		/// <summary> ダイアログの種類 </summary>
		public enum eInfoPrefab
		{
			/// <summary>
			/// The member order is the index into both m_infoPrefabs and m_isOpenInfoFlags.
			/// md_initialize_phase2 sets flags 0, 1 and 2 by position, so reordering the members
			/// changes which dialog each flag controls.
			/// </summary>
			ExpGet = 0,
			Result,
			HirobaSent,
		}

		/// <summary> ゲームクリア情報 </summary>
		GameGameClearResponse m_game_clear_response;

		/// <summary>
		/// Holds the current step function, which Update runs every frame. Each step switches to
		/// the next one with Req, or requests null to idle until OnUiWindowWake resumes it.
		/// </summary>
		Framework.TinyMode				m_updateMode = new Framework.TinyMode();

		/// <summary>
		/// One flag per eInfoPrefab member, so its length is 3 and matches the dialog count.
		/// </summary>
		bool[] m_isOpenInfoFlags = new bool[System.Enum.GetNames( typeof( eInfoPrefab ) ).Length];

		/// <summary>
		/// Index of the next dialog to consider; it is advanced past each dialog as that dialog is
		/// opened.
		/// </summary>
		int m_infoIdx;

		#region Behaviour Functions

		/// <summary>
		/// 起動時処理
		/// </summary>
		protected override void OnSingletonAwake()
		{
			// Taken once here. Every result property reads this object, so it must be set in
			// HomeStatics before this singleton wakes.
			m_game_clear_response = Framework.SingletonBase<HomeStatics>.Instance.gameClearResponse;

			// Home buttons stay disabled for the whole result sequence. They are re-enabled in
			// OnSingletonDestroy unless this was a tutorial.
			HomeStatus.SetButtonEnable( false );
			m_isCommDisconnect = false;
		}

		/// <summary>
		/// 終了時処理
		/// </summary>
		protected override void OnSingletonDestroy()
		{
			// isTutorial reads the response, so this check must run before the reference is
			// cleared below.
			if( isTutorial )
			{
				// チュートリアルステージをプレイしていた場合は終了時フラグ設定
				Framework.SingletonBase<HomeManager>.Instance.tutorialGameEnd = true;
			}
			else
			{
				HomeStatus.SetButtonEnable( true );
			}

			m_game_clear_response = null;

			Framework.SingletonBase<HomeStatics>.Instance.gameClearResponse = null;
			HomeStatics.gameClearEventBase = null;

			Framework.SingletonBase<HomeManager>.Instance.ClearChildBusy();
		}

		/// <summary>
		/// Startイベント
		/// </summary>
		void Start()
		{
			// The sequence begins with md_initialize, run from the first Update after Start.
			m_updateMode.Req( md_initialize );
		}

		/// <summary>
		/// 更新
		/// </summary>
		void Update()
		{
			m_updateMode.Exec( Util.deltaTime );
		}

		/// <summary>
		/// 下のウインドウが閉じて見えるようになったらイベント
		/// </summary>
		void OnUiWindowWake()
		{
			// 演出（ウインドウ）を出していく
			if( m_infoIdx < m_isOpenInfoFlags.Length )
			{
				// Further indexes may remain after a dialog closes. For a normal play the flags
				// are true, true, false, so after Result m_infoIdx is 2; md_open_info then finds
				// no flag and moves to md_close itself.
				m_updateMode.Req( md_open_info );
			}
			else
			{
				m_updateMode.Req( md_close );
			}
		}

		/// <summary>
		/// 下のウインドウが開いて見えなくなったらイベント
		/// </summary>
		void OnUiWindowSleep()
		{
		}

		#endregion // Behaviour Functions

		/// <summary>
		/// 初期化フェイズ１
		/// </summary>
		void md_initialize()
		{
			// Re-checked every frame until HomeManager has finished initializing.
			if( HomeManager.isInitialized )
			{
				Fade.Start( Color.clear );

				if( isTutorial )
				{
					// Tutorial plays open no result dialogs and go straight to closing.
					m_updateMode.Req( md_close_tutorial );
				}
				else
				{
					// The level display starts from the pre-game rank and experience, before any
					// result dialog runs.
					HomeStatus.SetLevel( playerRank.before_rank, playerRank.before_exp, playerRank.before_need_exp );
					m_updateMode.Req( md_initialize_phase2 );
				}
			}
		}

		void md_close_tutorial()
		{
			// Pops only after the fade to clear has finished, then idles.
			if(Fade.IsDone )
			{
				HomeManager.PopUiReq();
				m_updateMode.Req( (Framework.TinyMode.ModeFuncDelegate)null );
			}
		}


		/// <summary>
		/// 初期化フェイズ２
		/// </summary>
		void md_initialize_phase2()
		{
			// Both this phase and the tutorial close wait for the fade started in md_initialize.
			if( Fade.IsDone )
			{
				// ヒロバプレイなら経験値演出をしない
				m_isOpenInfoFlags[0] = !isHirobaPlay;

				// リザルトは必ず出力
				m_isOpenInfoFlags[1] = true;

				// ヒロバプレイなら送信ウインドウを開く
				m_isOpenInfoFlags[2] = isHirobaPlay && !isInvitationPlay;

				// 準備ができたら、ダイアログを開く
				m_infoIdx = 0;
				// For a hiroba play that is not an invitation, the flags are false, true, true, so
				// ExpGet is skipped and Result then HirobaSent open. For an invitation play, only
				// Result opens.
				m_updateMode.Req( md_open_info, 0.1f );
			}
		}

		/// <summary>
		/// ダイアログを開く
		/// </summary>
		void md_open_info()
		{
			bool is_flags_on = false;

			// フレームで順に開くダイアログをさがす
			for( var i = m_infoIdx; i < m_isOpenInfoFlags.Length; i++ )
			{
				// The scan starts at m_infoIdx, so dialogs already opened are not revisited and
				// unset flags are skipped.
				if( m_isOpenInfoFlags[i] )
				{
					// 開きたいダイアログを指定
					m_infoIdx = i;
					is_flags_on = true;
					break;
				}
			}

			// The dialog is overlaid and the step then idles; OnUiWindowWake resumes the scan once
			// the dialog closes.
			if( is_flags_on )
			{
				// ダイアログ開く
				HomeManager.PushUiReq( m_infoPrefabs[m_infoIdx], Home.ePushUiAction.Overlay );

				// 次のフレームで使うインデックスインクリメント
				m_infoIdx++;

				// 開いたあと次開く準備
				m_updateMode.Req( (Framework.TinyMode.ModeFuncDelegate)null );
			}
			else
			{
				// チュートリアルならここには来ない

				// 閉じる工程へ移行
				m_updateMode.Req( md_close );
			}
		}

		/// <summary>
		/// 終了時処理
		/// </summary>
		void md_close()
		{
			// ショップ通信が終了するまでここでウエイトする
			if( !Framework.SingletonBase<HomeManager>.Instance.isCommandExecuting )
			{
				// md_close repeats every frame until HomeManager has no command executing. Only
				// then does it either set up a retry or pop this UI.
				if( m_isRetry )
				{
					// リトライする時のみ各変数をセットし直す
					var eventType = PorthosComm.networkData.gameStartData.playingEventType;
					// Stamina cost of one more play: 1 for a normal stage, otherwise the event's
					// consumptionStamina.
					var consumption = 1;

					if( eventType == GameDef.eEVENT_TYPE.NONE )
					{
						HomeManager.playMode = Home.ePlayMode.Normal;
						consumption = 1;
					}
					else
					{
						HomeManager.playMode = Home.ePlayMode.Event;
						consumption = PorthosComm.Event.consumptionStamina;
					}
					HomeManager.eventType = eventType;

					//プレハブ削除
					Framework.SingletonBase<HomeManager>.Instance.ClearStartPrefabCue();

					var staminaData = PorthosComm.staminaData;
					// For example, with stamina 3 and an event cost of 5, the no-life window opens
					// instead of a retry window.
					if( staminaData.stamina >= consumption )
					{
						if(eventType == GameDef.eEVENT_TYPE.TRAVEL)
						{
							// Travel events reopen their own stage select instead of the generic
							// retry window, with isOpenSelectItemImmediately set before the push.
							HomeStatics.EventData.Travel.isOpenSelectItemImmediately = true;
							GameObject travel_select_prefab = HomeContainer.GetUiPrefab( Home.eUiPrefab.TravelEventStageSelect );
							HomeManager.PushUiReq( travel_select_prefab, Home.ePushUiAction.ClosePreviousWindow );
						}
						else
						{
							HomeManager.PushUiReq( m_retryWindowPrefab, Home.ePushUiAction.ClosePreviousWindow );
						}
					}
					else
					{
						HomeManager.PushUiReq( m_noLifePrefab, Home.ePushUiAction.ClosePreviousWindow );
					}
				}
				else
				{
					HomeManager.PopUiReq();
				}
				// Whichever branch ran, the state machine then idles, and the pushed or popped UI
				// takes over.
				m_updateMode.Req( (Framework.TinyMode.ModeFuncDelegate)null );
			}
		}
	}
}
