/*
 * Builds and plays the travel-event stage result screen. A preparation coroutine swaps in the
 * travel event data from the stored game-clear response when the current event is not a travel
 * event. It then loads the stage-cell assets and turns the stage data into mission_status_t values
 * for the main mission and for each sub-mission. It fills the gauges, labels, prizes and balloon
 * text. The gauge animations run in parallel while a TinyMode state polls for a press that skips
 * them. Once the direction ends, area-clear, all-clear and medal windows are pushed one at a time,
 * and each is waited on until OnUiWindowWake clears the open-window flag; only after that is the
 * return button enabled.
 */
namespace Telrorex
{
	/// <summary>
	/// 号ホームトラベル・リザルト.
	/// </summary>
	public class HomeTravelEventResult : UiWindow
	{
		//===========================================================================================
		// Variables.
		//===========================================================================================
		// inspector.
		[UnityEngine.Header("- HomeTravelEventResult")]
		public float m_gaugeAddSpeed;
		[UnityEngine.Space(8)]
		public HomeCommon.PieceSprite m_leaderPiece;
		public UnityEngine.Transform m_boostCastIconRoot;
		[UnityEngine.Space(8)]
		public UILabel m_areaStageLabel;
		public UILabel m_hooMsgLabel;
		public UnityEngine.GameObject m_hooBalloonObj;
		[UnityEngine.Space(8)]
		public UnityEngine.Transform m_stageCellRoot;
		[UnityEngine.Space(8)]
		public mission_t m_mainMission;
		public clear_bonus_t m_mainClearBonus;
		[UnityEngine.Space(8)]
		public mission_t[] m_subMissionArray;
		public clear_bonus_t m_subClearBonus;
		[UnityEngine.Space(8)]
		public UnityEngine.GameObject m_areaClearPrefab;
		public UnityEngine.GameObject m_allClearPrefab;
		public UnityEngine.GameObject m_medalGetPrefab;
		// members.
		private Framework.TinyMode m_updateMode = new Framework.TinyMode();
		private mission_status_t m_mainMissionStatus = null;
		private System.Collections.Generic.List<mission_status_t> m_subMissionStatusList = null;
		/// <summary>
		/// m_subMissionAllClear means every sub-mission is complete at all, and the Now variant
		/// means completion happened in this play. The first shows a static clear mark; the second
		/// plays the clear-in animation.
		/// </summary>
		private bool m_subMissionAllClear	 		= false;
		private bool m_subMissionAllClearNow		= false;
		private UiTravelEventStageCell m_stageCell = null;
		
		private	bool	m_isAreaClear		= false;
		private	bool	m_isAllClear		= false;
		private	bool	m_isMedalGet		= false;
		private	bool	m_isFinishDirection	= false;
		/// <summary>
		/// Set by routine_wait_close_front_window and cleared by OnUiWindowWake; the wait loop
		/// spins while this is true.
		/// </summary>
		private	bool	m_isOpenFrontWindow	= false;
		
		/// <summary>
		/// Main and sub gauges animate at the same time but share one sound. The first bar to start
		/// plays it, and it stops only when the count drops back to zero.
		/// </summary>
		private Framework.sound.HandleOfSE	m_seProgressBarHandle			= null;
		private int							m_progressBarSeRefCount			= 0;

		/// <summary>
		/// Event data replaced in routine_prepare, kept so UiOnDestroy can put it back; it stays
		/// null when no swap took place.
		/// </summary>
		private Network.EventBase			m_eventBaseBak = null;




		//===========================================================================================
		// Functions.
		//===========================================================================================
		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void UiAwake()
		{
			base.UiAwake();	
			
			m_leaderPiece.SetLeader();
			HomeContainer.CreateBoostCastIcon( m_boostCastIconRoot );

			m_areaStageLabel.text = string.Empty;
			m_hooMsgLabel.text    = string.Empty;
			m_hooBalloonObj.SetActive( false );
			
			m_mainClearBonus.Clear();
			m_subClearBonus.Clear();
			
			// Stays disabled until routine_open_clear_window has shown every clear window.
			isReturnButtonEnabled = false;
		}
		
		/// <summary>
		/// ウィンドウの先行準備開始.
		/// </summary>
		protected override void onStartPreparing()
		{
			// Preparation is asynchronous; selfPrepared is set only near the end of
			// routine_prepare.
			StartCoroutine( routine_prepare() );
		}
		
		/// <summary>
		/// フレーム更新.
		/// </summary>
		protected override void UiUpdate()
		{
			base.UiUpdate();
			
			m_updateMode.Exec( Util.deltaTime );
		}

		/// <summary>
		/// [EventListener] 前wndを閉じた
		/// </summary>
		protected void OnUiWindowWake()
		{
			// Clearing this ends the loop in routine_wait_close_front_window, letting the next
			// clear window open.
			m_isOpenFrontWindow = false;
		}
		
		/// <summary>
		/// 破棄.
		/// </summary>
		protected override void UiOnDestroy()
		{
			// Restores only when routine_prepare swapped the event data in.
			if ( m_eventBaseBak != null )
			{
				PorthosComm.networkData.eventBase = m_eventBaseBak;
			}

			UiTravelEventStageCell.UnloadReq();
			
			Framework.AssetBundleManager.UnloadExec();
		}

		/// <summary>
		/// 準備用コルーチン.
		/// </summary>
		private System.Collections.IEnumerator routine_prepare()
		{
			// ゲームクリア時のトラベル限定情報を一時退避します.
			if ( Framework.SingletonBase<HomeStatics>.Instance.gameClearResponse != null &&
				 PorthosComm.Event.eventType != Telrorex.Network.GameDef.eEVENT_TYPE.TRAVEL )
			{
				// A result for a travel stage can be shown while another event is current, so the
				// travel event base from the clear response is used until this window is
				// destroyed.
				m_eventBaseBak = PorthosComm.networkData.eventBase;
				PorthosComm.networkData.eventBase = Framework.SingletonBase<HomeStatics>.Instance.gameClearResponse.travel_event_base;
			}

			// The stage-cell load has to be queued before the asset bundle load runs, because
			// Create below expects those assets to be ready.
			UiTravelEventStageCell.LoadReq();
			
			yield return StartCoroutine( Framework.AssetBundleManager.LoadStorageOrDownloadExec() );
			
			m_stageCell = UiTravelEventStageCell.Create( m_stageCellRoot, 2 );
			m_stageCell.DisableButtonBehavior();
			
			Network.TravelEventStageData stage_data = null;
			Network.GameGameClearResponse game_clear_response = Framework.SingletonBase<HomeStatics>.Instance.gameClearResponse;
			if ( game_clear_response != null )
			{
				stage_data = game_clear_response.travel_stage_data;
				
				// The server sends these as integers; any value above zero counts as true. A medal
				// is counted whenever the medal box list exists, even if it is empty.
				m_isAreaClear	= ( game_clear_response.travel_area_data.is_clear_now > 0 ) ? true : false;
				m_isAllClear	= ( game_clear_response.is_all_area_clear_now > 0 ) ? true : false;
				m_isMedalGet	= ( game_clear_response.travel_medal_box_list != null ) ? true : false;
			}
			
			m_mainMissionStatus = new mission_status_t( stage_data );
			// Travel stage data is kept for the next screen only while the main mission has not
			// been cleared in this play; clearing it now stores null instead.
			HomeStatics.EventData.Travel.stageData = m_mainMissionStatus.isClearNow ? null : stage_data;
			
			m_subMissionStatusList = new System.Collections.Generic.List<mission_status_t>();
			for ( int i = 0; i < stage_data.sub_mission_list.Length; ++i )
			{
				m_subMissionStatusList.Add( new mission_status_t( stage_data.sub_mission_list[i] ) );
			}
			m_subMissionAllClear		= ( stage_data.is_sub_comp > 0 ) ? true : false;
			m_subMissionAllClearNow		= ( stage_data.is_sub_comp_now > 0 ) ? true : false;
			
			// ミッション.
			m_mainMission.Initialize( m_mainMissionStatus );
			{
				// A mission cleared in an earlier play shows its mark at once; a mission cleared
				// now gets the in-animation later from routine_anim_main_mission.
				if ( m_mainMissionStatus.isClear &&
					 !m_mainMissionStatus.isClearNow )
				{
					m_mainClearBonus.m_clearMark.PlayStay();
				}
			}
			
			// Bounded by both lengths, so surplus UI slots stay unset and surplus sub-mission data
			// is ignored.
			for ( int i = 0; i < m_subMissionArray.Length && i < m_subMissionStatusList.Count; ++i )
			{
				m_subMissionArray[i].Initialize( m_subMissionStatusList[i] );
			}
			if ( m_subMissionAllClear &&
				!m_subMissionAllClearNow )
			{
				m_subClearBonus.m_clearMark.PlayStay();
			}
			
			// 特典.
			m_mainClearBonus.SetPrizeData( stage_data.prize_data );
			m_subClearBonus.SetPrizeData( stage_data.sub_prize_data );
			
			// エリア・ステージ
			m_areaStageLabel.text = string.Format( Framework.LocalizationManager.Get( "EVENT_TRAVEL_RESULT_AREA_TITLE" ), stage_data.area_id ) + " "
								  + string.Format( Framework.LocalizationManager.Get( "EVENT_TRAVEL_RESULT_STAGE_TITLE" ), stage_data.stage_id );
			
			// The second argument marks the cell as showing a result; the item select screen
			// passes false.
			m_stageCell.SetStageData( stage_data, true );
			
			// 吹き出し.
			set_hoo_message();
			
			// 先行準備完了.
			selfPrepared = true;
			
			// アニメーションさせる.
			StartCoroutine( routine_animation() );
			
			// 演出待ち.
			m_updateMode.Req( md_wait_direction );
		}
		
		/// <summary>
		/// Polled every frame. Holding the mouse button during the direction skips to the end
		/// state, and once the direction has finished it starts the clear windows.
		/// </summary>
		private void md_wait_direction()
		{
			if ( UnityEngine.Input.GetMouseButton(0) &&
				 !m_isFinishDirection )
			{
				on_skip();
			}
		
			if ( m_isFinishDirection )
			{
				StartCoroutine( routine_open_clear_window() );
				
				// Clearing the mode makes sure the clear-window coroutine starts only once.
				m_updateMode.Req( null );
			}
		}
		
		private System.Collections.IEnumerator routine_open_clear_window()
		{
			// Records whether the 0.25 s lead-in has already passed. With no clear window, a medal
			// waits 0.4 + 0.5 = 0.9 s; after a clear window it waits only 0.5 s.
			bool is_wait_clear = false;
			if ( m_isAreaClear ||
				 m_isAllClear )
			{
				yield return new UnityEngine.WaitForSeconds( 0.25f );
				
				is_wait_clear = true;
			}
			
			// The area and all-clear windows are pushed in that order, and each must close before
			// the next one opens.
			if ( m_isAreaClear )
			{
				HomeManager.PushUiReq( m_areaClearPrefab, Home.ePushUiAction.Overlay );
				
				yield return StartCoroutine( routine_wait_close_front_window() );
			}
			if ( m_isAllClear )
			{
				HomeManager.PushUiReq( m_allClearPrefab, Home.ePushUiAction.Overlay );
				
				yield return StartCoroutine( routine_wait_close_front_window() );
			}
			if ( m_isMedalGet )
			{
				if ( !is_wait_clear )
				{
					yield return new UnityEngine.WaitForSeconds( 0.4f );
				}
				
				yield return new UnityEngine.WaitForSeconds( 0.5f );
				
				HomeManager.PushUiReq( m_medalGetPrefab, Home.ePushUiAction.Overlay );
				
				yield return StartCoroutine( routine_wait_close_front_window() );
			}
			
			//戻るを押下可能にする.
			isReturnButtonEnabled = true;
		}
		
		/// <summary>
		/// Raises the flag and then yields once per frame until OnUiWindowWake lowers it.
		/// </summary>
		private System.Collections.IEnumerator routine_wait_close_front_window()
		{
			m_isOpenFrontWindow = true;
			
			while ( m_isOpenFrontWindow )
			{
				yield return null;
			}
		}
		
		private System.Collections.IEnumerator routine_animation()
		{
			// Both animations are started before either is yielded on, so they run in parallel;
			// yielding each in turn waits until both have ended.
			System.Collections.Generic.List<UnityEngine.Coroutine> coroutine_list = new System.Collections.Generic.List<UnityEngine.Coroutine>();

			coroutine_list.Add( StartCoroutine( routine_anim_main_mission() ) );
			coroutine_list.Add( StartCoroutine( routine_anim_sub_mission_all() ) );

			foreach ( UnityEngine.Coroutine coroutine in coroutine_list )
			{
				yield return coroutine;
			}

			// This is the same final state on_skip sets, so md_wait_direction moves on by either
			// path.
			m_hooBalloonObj.SetActive( true );
			m_isFinishDirection = true;
		}
		
		private System.Collections.IEnumerator routine_anim_main_mission()
		{
			// The bonus area's clear mark plays 0.25 s after the gauge finishes, and only when the
			// main mission was cleared in this play.
			yield return StartCoroutine( routine_anim_progress_bar( m_mainMission, m_mainMissionStatus ) );
		
			yield return new UnityEngine.WaitForSeconds( 0.25f );
		
			if ( m_mainMissionStatus.isClearNow )
			{
				m_mainClearBonus.m_clearMark.PlayIn();
			}
		}

		/// <summary>
		/// After the sub-mission's gauge finishes, a newly cleared sub-mission lights its star on
		/// the stage cell at the same index.
		/// </summary>
		private System.Collections.IEnumerator routine_anim_sub_mission( int in_idx )
		{
			mission_t			sub_mission			= m_subMissionArray[ in_idx ];
			mission_status_t	sub_mission_status	= m_subMissionStatusList[ in_idx ];

			yield return StartCoroutine( routine_anim_progress_bar( sub_mission, sub_mission_status ) );

			if ( sub_mission_status.isClearNow )
			{
				m_stageCell.SetSubMissionStarOnResult( in_idx, in_onoff:true );
			}
		}
		
		private System.Collections.IEnumerator routine_anim_sub_mission_all()
		{
			// Sub gauges animate only when the UI slot count matches the data count; otherwise it
			// goes straight to the all-clear check. on_skip uses the same guard.
			if ( m_subMissionArray.Length == m_subMissionStatusList.Count )
			{
				System.Collections.Generic.List<UnityEngine.Coroutine> coroutine_list = new System.Collections.Generic.List<UnityEngine.Coroutine>();

				for ( int i = 0; i < m_subMissionArray.Length; ++i )
				{
					coroutine_list.Add( StartCoroutine( routine_anim_sub_mission( i ) ) );
				}

				foreach( UnityEngine.Coroutine coroutine in coroutine_list )
				{
					yield return coroutine;
				}
			}
			
			if ( m_subMissionAllClearNow )
			{
				yield return new UnityEngine.WaitForSeconds( 0.25f );
				
				m_subClearBonus.m_clearMark.PlayIn();
			}
		}
		
		private System.Collections.IEnumerator routine_anim_progress_bar( mission_t in_misison, mission_status_t in_missionStatus )
		{
			// The main mission always has alwaysAnimate set, so only sub-missions cleared in an
			// earlier play skip this; their status is already pinned at full.
			if ( ! in_missionStatus.alwaysAnimate &&
				   in_missionStatus.isClear &&
				 ! in_missionStatus.isClearNow )
			{
				yield break;	// クリア済みかつ、まだクリアしていない意味の無いアニメーションはしない.
			}
		
			// 少し待ってから処理.
			yield return new UnityEngine.WaitForSeconds( 0.5f );
			
			// The front bar shows progress without the bonus, and the back bar shows progress
			// including the bonus.
			yield return StartCoroutine( routine_anim_progress_bar_sub( in_misison.m_progressBarFront,
																		in_misison.m_progressBarBack,
																		in_misison.m_progressValueLabel,
																		in_missionStatus ) );
			
			if ( in_missionStatus.isClearNow )
			{
				// クリア演出.
				in_misison.m_clearMark.PlayIn();
			}
		}
		
		/// <summary>
		/// Runs in two phases. With clear 10, old 2, now 8 and bonus 3, the front bar runs from 0.2
		/// to 0.5 with the label ending at 5 of 10. The back bar then runs from 0.5 to 0.8 with the
		/// label ending at base 5 plus bonus 3.
		/// </summary>
		private System.Collections.IEnumerator routine_anim_progress_bar_sub( UIProgressBar in_progressBarFront,
																			  UIProgressBar in_progressBarBack,
																			  UILabel       in_label,
																			  mission_status_t in_missionStatus )
		{
			// Paired with se_progress_bar_stop at the end. If the coroutine is stopped early that
			// call is never reached, which is why on_skip force-stops the sound.
			se_progress_bar_play();
		
			// 現在値ではなく、前回値からボーナス抜きでの今回更新値までのアニメーション.
			{
				string label_format = Framework.LocalizationManager.Get( "EVENT_TRAVEL_RESULT_GAUGE_LABEL_FORMAT" );
			
				float value = in_missionStatus.progressOld;
				// When the old value is already at or above the target, the loop body never runs
				// and the label keeps the text set by Initialize.
				while ( value < in_missionStatus.progressNow_NoBonus )
				{
					value += Util.deltaTime * m_gaugeAddSpeed;
					int label_value = UnityEngine.Mathf.FloorToInt( value * in_missionStatus.rawClearValue );
					
					// On the last step the value is clamped to the target. The label then shows
					// the exact raw count instead of a floored fraction, so rounding cannot leave
					// it one short.
					if ( value >= in_missionStatus.progressNow_NoBonus )
					{
						value = in_missionStatus.progressNow_NoBonus;
						label_value = in_missionStatus.rawNowValue - in_missionStatus.rawBonusValue;
					}
				
					in_progressBarFront.value = value;
					if( in_label != null )
					{
						in_label.text = string.Format( label_format, label_value, in_missionStatus.rawClearValue );
					}
					yield return null;
				}
			}
			
			// ボーナス分のアニメーション（ボーナスが無ければnowNoBonusとnowが一緒なのでスキップされる）.
			if ( in_missionStatus.rawBonusValue > 0 )
			{
				string label_format = Framework.LocalizationManager.Get( "EVENT_TRAVEL_RESULT_GAUGE_BONUS_LABEL_FORMAT" );
			
				float value = in_missionStatus.progressNow_NoBonus;
				// The count without the bonus stays fixed, while bonus_value rises from 0 to
				// rawBonusValue as the back bar fills.
				int raw_base_value = in_missionStatus.rawNowValue - in_missionStatus.rawBonusValue;
				while ( value < in_missionStatus.progressNow )
				{
					value += Util.deltaTime * m_gaugeAddSpeed;
					int label_value = UnityEngine.Mathf.FloorToInt( value * in_missionStatus.rawClearValue );
					if ( value >= in_missionStatus.progressNow )
					{
						value = in_missionStatus.progressNow;
						label_value = in_missionStatus.rawNowValue;
					}
					int bonus_value = label_value - raw_base_value;
					
					in_progressBarBack.value = value;
					if( in_label != null )
					{
						in_label.text = string.Format( label_format, raw_base_value, bonus_value, in_missionStatus.rawClearValue );
					}
					yield return null;
				}
			}
			
			// Stops the shared sound only if this was the last bar still animating.
			se_progress_bar_stop();
		}
		
		/// <summary>
		/// スキップ.
		/// </summary>
		private void on_skip()
		{
			// 実行中のコルーチンを止める.
			StopAllCoroutines();
			
			// ゲージを最後の状態にする.
			m_mainMission.OnSkip( m_mainMissionStatus );
			m_mainClearBonus.OnSkip( m_mainMissionStatus );

			// Mirrors the guard in routine_anim_sub_mission_all so the skipped state matches what
			// the animation would have produced.
			if ( m_subMissionArray.Length == m_subMissionStatusList.Count )
			{
				for ( int i = 0; i < m_subMissionArray.Length; ++i )
				{
					m_subMissionArray[i].OnSkip( m_subMissionStatusList[i] );
					
					if ( m_subMissionStatusList[i].isClearNow )
					{
						m_stageCell.SetSubMissionStarOnResult( i, in_onoff:true );
					}
				}
			}

			// StopAllCoroutines ended the bars before they could call se_progress_bar_stop, so the
			// count is reset here and the sound is stopped directly.
			se_progress_bar_force_stop();
				
			// The main mission's bonus mark is handled by m_mainClearBonus.OnSkip above; the
			// sub-mission bonus mark is played here.
			if ( m_subMissionAllClearNow )
			{
				m_subClearBonus.m_clearMark.PlayIn();
			}

			m_hooBalloonObj.SetActive( true );
			// Because on_skip runs inside md_wait_direction, this flag is seen in the same call
			// and the clear windows start that frame.
			m_isFinishDirection = true;
		}

		/// <summary>
		/// フーの吹き出しメッセージを設定.
		/// </summary>
		private void set_hoo_message()
		{
			// Checked in priority order: stage cleared now or medal gained, then any sub-mission
			// cleared now, then everything already cleared, and failure otherwise. With no
			// sub-missions, an already cleared main mission counts as all clear.
			string messageKey = string.Empty;
			if ( m_mainMissionStatus.isClearNow ||
				 m_isMedalGet )
			{
				messageKey = "EVENT_TRAVEL_RESULT_HOO_STAGE_CLEAR";
			}
			else if ( m_subMissionStatusList.Exists( ( mission_status_t status ) => { return status.isClearNow; } ) )
			{
				messageKey = "EVENT_TRAVEL_RESULT_HOO_SUB_MISSION_CLEAR";
			}
			else if ( m_mainMissionStatus.isClear &&
					  !m_subMissionStatusList.Exists( ( mission_status_t status ) => { return !status.isClear; } ) )
			{
				messageKey = "EVENT_TRAVEL_RESULT_HOO_ALL_CLEAR";
			}
			else
			{
				messageKey = "EVENT_TRAVEL_RESULT_HOO_FAILED";
			}

			m_hooMsgLabel.text = Framework.LocalizationManager.Get( messageKey );
		}
		
		private void se_progress_bar_play()
		{
			// Only the first concurrent caller starts the sound; later callers only raise the
			// count.
			if ( m_progressBarSeRefCount == 0 )
			{
				m_seProgressBarHandle = Framework.CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.result_gauge );
			}
			
			++m_progressBarSeRefCount;
		}

		private void se_progress_bar_stop()
		{
			--m_progressBarSeRefCount;

			// The handle is released once no bar is animating.
			if ( m_progressBarSeRefCount <= 0 )
			{
				m_seProgressBarHandle.Stop( immediately:true );
				m_seProgressBarHandle = null;
			}
		}
		
		/// <summary>
		/// Drops every outstanding reference at once, for when coroutines were stopped without
		/// calling stop.
		/// </summary>
		private void se_progress_bar_force_stop()
		{
			m_progressBarSeRefCount = 0;
			
			if ( m_seProgressBarHandle != null )
			{
				m_seProgressBarHandle.Stop( immediately:true );
				m_seProgressBarHandle = null;
			}
		}


		/// <summary>
		/// ミッションのステータス.
		/// </summary>
		public class mission_status_t
		{
			//===========================================================================================
			// Variables.
			//===========================================================================================
			string	m_explanationStr		= string.Empty;
			/// <summary>
			/// Progress values are fractions of the clear value. Anything short of clearing is
			/// capped at 0.99, so a full bar always means the clear value was reached.
			/// </summary>
			float	m_progressOld			= 0f;
			float	m_progressNow			= 0f;
			float	m_progressNow_NoBonus	= 0f;
			bool	m_isClear				= false;
			bool	m_isClearNow			= false;
			/// <summary>
			/// Raw counts are kept for the labels, which are formatted where they are used.
			/// </summary>
			int		m_rawOldValue			= 0;
			int		m_rawNowValue			= 0;
			int		m_rawClearValue			= 0;
			int		m_rawBonusValue			= 0;
			/// <summary>
			/// True for the main mission and false for sub-missions. It decides whether a mission
			/// cleared earlier is pinned at full and not animated.
			/// </summary>
			bool	m_alwaysAnimate			= false;
			
			//===========================================================================================
			// Properties.
			//===========================================================================================
			public string	explanationStr		{ get { return m_explanationStr; } }
			public float	progressOld			{ get { return m_progressOld; } }
			public float	progressNow			{ get { return m_progressNow; } }
			public float	progressNow_NoBonus	{ get { return m_progressNow_NoBonus; } }
			public bool     isClear		        { get { return m_isClear; } }
			public bool     isClearNow		    { get { return m_isClearNow; } }
			public int		rawOldValue			{ get { return m_rawOldValue; } }
			public int		rawNowValue			{ get { return m_rawNowValue; } }
			public int		rawClearValue		{ get { return m_rawClearValue; } }
			public int		rawBonusValue		{ get { return m_rawBonusValue; } }
			public bool		alwaysAnimate		{ get { return m_alwaysAnimate; } }

			/// <summary>
			/// コンストラクタ.
			/// </summary>
			public mission_status_t( Network.TravelEventStageData in_stageData )
			{
				// The main mission always animates its gauge.
				initialize( in_stageData.message,
							in_stageData.is_clear, in_stageData.is_clear_now,
							in_stageData.old_value, in_stageData.value, in_stageData.bonus_value, in_stageData.clear_value,
							true );
			}

			/// <summary>
			/// コンストラクタ.
			/// </summary>
			public mission_status_t( Network.TravelEventSubMissionData in_subMissionData )
			{
				// Sub-missions cleared in an earlier play are not animated.
				initialize( in_subMissionData.message,
							in_subMissionData.is_clear, in_subMissionData.is_clear_now,
							in_subMissionData.old_value, in_subMissionData.value, in_subMissionData.bonus_value, in_subMissionData.clear_value,
							false );
			}

			/// <summary>
			/// 初期化.
			/// </summary>
			private void initialize( string in_explanationStr,
									 int in_isClear, int in_isClearNow,
									 int in_oldValue, int in_nowValue, int in_bonusValue, int in_clearValue,
									 bool in_alwaysAnimate )
			{
				//---------------------------------------------------------
				// init param.
				//---------------------------------------------------------
				m_explanationStr		= in_explanationStr;
				m_isClear				= ( in_isClear > 0 ) ? true : false;
				m_isClearNow			= ( in_isClearNow > 0 ) ? true : false;
				m_alwaysAnimate			= in_alwaysAnimate;
				
				//---------------------------------------------------------
				// 進捗を計算.
				//---------------------------------------------------------
				if (  ! m_alwaysAnimate &&
					    m_isClear &&
					  ! m_isClearNow )
				{
					// クリア済みでそれを６画面目で飛ばしている場合はMAXに固定.
					m_progressOld = 1.0f;
					// A sub-mission cleared earlier is pinned full with no bonus, so its label
					// reads clear over clear and its bar never moves.
					m_progressNow = 1.0f;
					m_progressNow_NoBonus = 1.0f;
					m_rawOldValue   = in_clearValue;
					m_rawNowValue   = in_clearValue;
					m_rawClearValue = in_clearValue;
					m_rawBonusValue = 0;
				}
				else
				{
					// Negative inputs are clamped to zero before dividing.
					float clear_value  = UnityEngine.Mathf.Max( in_clearValue, 0 );
					float old_value    = UnityEngine.Mathf.Max( in_oldValue, 0 );
					float now_value    = UnityEngine.Mathf.Max( in_nowValue, 0 );
					
					// For example, 995 of 1000 gives 0.995, which is capped to 0.99.
					m_progressOld = UnityEngine.Mathf.Min( (old_value / clear_value), 0.99f );  // 未満であるか.

					// Compares the raw, unclamped counts, so reaching the clear value exactly
					// gives a full bar.
					if ( in_nowValue >= in_clearValue )
					{
						m_progressNow = 1.0f; // クリアしているので到達しているか.
					}
					else
					{
						m_progressNow = UnityEngine.Mathf.Min( (now_value / clear_value), 0.99f );  // 未満であるか.
					}
					
					if ( in_bonusValue > 0 )
					{
						// ボーナスがある場合は、ボーナス抜きの現在値を計算して一旦アニメーション.
						float now_value_no_bonus = UnityEngine.Mathf.Max( (in_nowValue - in_bonusValue), 0 );
						m_progressNow_NoBonus = UnityEngine.Mathf.Min( (now_value_no_bonus / clear_value), 0.99f );  // 未満であるか.
					}
					else
					{
						m_progressNow_NoBonus = m_progressNow;
					}
					
					// ３画面目の段階でクリアしていることもあり、今回値がボーナス等で前回値から戻ることもありうるので、比較して調整.
					m_progressNow_NoBonus = UnityEngine.Mathf.Max( m_progressOld, m_progressNow_NoBonus );
					m_progressNow         = UnityEngine.Mathf.Max( m_progressNow, m_progressNow_NoBonus );
					
					//---------------------------------------------------------
					// カウント値を保持（計算は利用箇所で行う）.
					//---------------------------------------------------------
					m_rawOldValue   = in_oldValue;
					m_rawNowValue   = in_nowValue;
					m_rawClearValue = in_clearValue;
					m_rawBonusValue = in_bonusValue;
				}
			}
		}
		
		/// <summary>
		/// クリア時のミッション.
		/// </summary>
		[System.Serializable]
		public class mission_t : TravelEventCommon.Mission
		{
			//===========================================================================================
			// Variables.
			//===========================================================================================
			// inspector.
			[UnityEngine.Space(8)]
			public UIProgressBar m_progressBarFront;
			public UIProgressBar m_progressBarBack;
			public UILabel m_progressValueLabel;
			
			/// <summary>
			/// Both bars start at the old progress and the label shows the old count over the clear
			/// value. A mission cleared earlier shows its mark statically.
			/// </summary>
			public void Initialize( mission_status_t in_missionStatus )
			{
				m_explanationLabel.text = in_missionStatus.explanationStr;
				m_progressBarFront.value = in_missionStatus.progressOld;
				m_progressBarBack.value = in_missionStatus.progressOld;
				string label_format = Framework.LocalizationManager.Get( "EVENT_TRAVEL_RESULT_GAUGE_LABEL_FORMAT" );
				m_progressValueLabel.text = string.Format( label_format, in_missionStatus.rawOldValue, in_missionStatus.rawClearValue );

				if ( in_missionStatus.isClear &&
					 ! in_missionStatus.isClearNow )
				{
					m_clearMark.PlayStay();
				}
			}

			/// <summary>
			/// Jumps straight to the state the animation ends in, with the same label text it would
			/// show on its final frame.
			/// </summary>
			public void OnSkip( mission_status_t in_missionStatus )
			{
				m_progressBarFront.value = in_missionStatus.progressNow_NoBonus;
				m_progressBarBack.value = in_missionStatus.progressNow;
				
				string label_format;
				if ( in_missionStatus.rawBonusValue > 0 )
				{
					label_format = Framework.LocalizationManager.Get( "EVENT_TRAVEL_RESULT_GAUGE_BONUS_LABEL_FORMAT" );
					m_progressValueLabel.text = string.Format( label_format,
															   (in_missionStatus.rawNowValue - in_missionStatus.rawBonusValue),
															   in_missionStatus.rawBonusValue,
															   in_missionStatus.rawClearValue );
				}
				else
				{
					label_format = Framework.LocalizationManager.Get( "EVENT_TRAVEL_RESULT_GAUGE_LABEL_FORMAT" );
					m_progressValueLabel.text = string.Format( label_format, in_missionStatus.rawNowValue, in_missionStatus.rawClearValue );
				}
				
				if ( in_missionStatus.isClearNow )
				{
					m_clearMark.PlayIn();
				}
			}
		}
		
		/// <summary>
		/// クリア時の特典.
		/// </summary>
		[System.Serializable]
		public class clear_bonus_t : HomeCommon.Prize
		{
			//===========================================================================================
			// Variables.
			//===========================================================================================
			// inspector.
			public HomeCommon.Clearmark m_clearMark;
			
			/// <summary>
			/// Shows a static mark only for a clear from an earlier play.
			/// </summary>
			public void Initialize( mission_status_t in_missionStatus )
			{
				if ( in_missionStatus.isClear &&
					 ! in_missionStatus.isClearNow )
				{
					m_clearMark.PlayStay();
				}
			}

			/// <summary>
			/// Only a clear made in this play gets the in-animation; an earlier clear was already
			/// shown statically.
			/// </summary>
			public void OnSkip( mission_status_t in_missionStatus )
			{
				if ( in_missionStatus.isClearNow )
				{
					m_clearMark.PlayIn();
				}
			}
		};
	}
}
