/*
 * Runs the travel-event item selection screen shown before a stage. Preparation loads the
 * stage-cell assets and then sends a pre-game-start request. Its response fills the item list and
 * coin amount, starts the chance-time countdown when boost data is enabled, and fills the area,
 * mission and stage-cell displays from the travel stage data stored in HomeStatics. While the
 * chance-time object is shown, the remaining time is recomputed each frame from
 * realtimeSinceStartup. At zero the event-boost item is allowed again, and five seconds after that
 * the countdown object is hidden.
 */
namespace Telrorex
{
	/// <summary>
	/// 号ホームトラベル・アイテム選択.
	/// </summary>
	public class HomeTravelEventSelectItem : HomeSelectItemBase
	{
		//===========================================================================================
		// Variables.
		//===========================================================================================
		// inspector.
		[UnityEngine.Header("- HomeTravelEventSelectItem")]
		public UILabel  m_areaStageLabel;
		
		[UnityEngine.Space(8)]
		public UnityEngine.Transform m_cellRoot;
		
		[UnityEngine.Space(8)]
		public TravelEventCommon.Mission  m_mainMission;
		public TravelEventCommon.Mission[] m_subMissionArray;
		
		[UnityEngine.Space(8)]
		public UnityEngine.GameObject m_chanceTimeObj;
		public UILabel  m_chanceTimeLabel;
		
		/// <summary>
		/// The server's remaining seconds and the realtimeSinceStartup value at which they were
		/// received; the remaining time is derived from both.
		/// </summary>
		private bool	m_chanceTimeEnable = false;
		private double	m_chanceTimeRemaining = 0.0;
		private float	m_chanceTimeCountDownBaseTime = 0.0f;
		
		/// <summary>
		/// Works with no object assigned: setting it does nothing, and reading it gives false.
		/// </summary>
		private bool chanceTimeObjActive 
		{ 
			set { if ( m_chanceTimeObj != null ) { m_chanceTimeObj.SetActive( value ); } }
			get { return ( m_chanceTimeObj != null ) ? m_chanceTimeObj.activeSelf : false; }
		}
		
		//===========================================================================================
		// Functions.
		//===========================================================================================
		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void UiAwake()
		{
			base.UiAwake();	
		
			m_mainMission.Initialize();
			System.Array.ForEach( m_subMissionArray, e => e.Initialize() );
			
			chanceTimeObjActive = false;
			
			if ( m_chanceTimeLabel != null )
			{
				m_chanceTimeLabel.text = string.Empty;
			}
		}

		/// <summary>
		/// ウィンドウの先行準備開始.
		/// </summary>
		protected override void onStartPreparing()
		{
			StartCoroutine( routine_prepare() );
		}
		
		/// <summary>
		/// 状態遷移：開き開始.
		/// </summary>
		protected override void UiStart()
		{
			// The override below keeps the event-boost item unusable while chance time is shown.
			SetEnableButtonAll( true );
		}
		
		/// <summary>
		/// フレーム更新.
		/// </summary>
		protected override void UiUpdate()
		{
			base.UiUpdate();
			
			// The countdown runs only while the object is visible, and hiding the object ends it.
			if ( chanceTimeObjActive )
			{
				double chance_time_remaining = update_change_time_label( UnityEngine.Time.realtimeSinceStartup );
				
				// m_chanceTimeEnable is cleared here so the item is re-enabled only once.
				if ( chance_time_remaining <= 0.0 && m_chanceTimeEnable )
				{
					enable_item_usage( Network.GameDef.ePUZZLE_ITEM.EVENT_BOOST, true );
					m_chanceTimeEnable = false;
				}
				if ( chance_time_remaining < -5 ) //ラグで再び有効に戻せる可能性があるので完全消去はちょっと待つ(残り時間が0秒で止まったときは画像は0秒表示のまま)
				{
					chanceTimeObjActive = false;
				}
			}
		}

		/// <summary>
		/// 破棄される時.
		/// </summary>
		protected override void UiOnDestroy()
		{
			base.UiOnDestroy();
			
			UiTravelEventStageCell.UnloadReq();
			Framework.AssetBundleManager.UnloadExec();
		}
		
		/// <summary>
		/// アイテム情報の追加変更.
		/// </summary>
		public void SetItemText_EventSpecial()
		{
			update_item_trigger_with_toggle( Network.GameDef.ePUZZLE_ITEM.EVENT_BOOST );
		}

		/// <summary>
		/// 操作の有効無効を一括で設定する.
		/// </summary>
		protected override void SetEnableButtonAll( bool in_enable )
		{
			base.SetEnableButtonAll( in_enable );
			
			// While chance time is shown, the event-boost item stays unusable even when every
			// button is enabled.
			if ( chanceTimeObjActive )
			{
				enable_item_usage( Network.GameDef.ePUZZLE_ITEM.EVENT_BOOST, false );
			}
		}

		/// <summary>
		/// 準備用コルーチン.
		/// </summary>
		private System.Collections.IEnumerator routine_prepare()
		{
			UiTravelEventStageCell.LoadReq();

			yield return StartCoroutine( Framework.AssetBundleManager.LoadStorageOrDownloadExec() );
			
			// ゲーム開始１.
			Framework.SimServerComm comm = gameObject.AddComponent<Framework.SimServerComm>();
			var event_id = PorthosComm.Event.eventId;
			comm.RequestComm( Network.GamePreGameStartRequest.Create( event_id, 0 ),
							  (bool success, Framework.ServerWebResponse response) =>
							  {
							  	if( success )
								{
								    Network.GamePreGameStartResponse resultResponse = response as Network.GamePreGameStartResponse;
									if ( resultResponse != null )
									{
										fill( resultResponse.puzzle_item_list ); //必ず<set_coin_amount()に渡す前>に
										set_coin_amount();
										toggle_item_with_history();
								
										//アイテム情報の初期化
										if ( resultResponse.boost_data != null )
										{
											m_chanceTimeEnable = ( resultResponse.boost_data.enable > 0 ) ? true : false;
											if ( m_chanceTimeEnable )
											{
												chanceTimeObjActive = true;
												m_chanceTimeRemaining = Util.ToSeconds( resultResponse.boost_data.remain_time );
												m_chanceTimeCountDownBaseTime = UnityEngine.Time.realtimeSinceStartup;
												update_change_time_label( m_chanceTimeCountDownBaseTime );
											}
											else
											{
												chanceTimeObjActive = false;
											}
										}
										else
										{
											chanceTimeObjActive = false;
										}
								
										// The mission and stage displays are filled only from a
										// successful response of the expected type.
										initialize_mission();
									}
								}
							  }
							);
			// selfPrepared below is set whether the request succeeded or not.
			while ( comm.isCommunicating )
			{
				yield return null;
			}
			
			// 破棄.
			Destroy( comm );
			
			// 次の遷移で必要な処理を完了.
			selfPrepared = true;
		}
		
		/// <summary>
		/// ミッションを初期化
		/// </summary>
		private void initialize_mission()
		{
			// This is the stage data stored by HomeTravelEventResult, which stores null there when
			// the main mission was cleared in that play.
			Network.TravelEventStageData stage_data = HomeStatics.EventData.Travel.stageData;
			
			// エリア・ステージ
			string format = Framework.LocalizationManager.Get( "EVENT_TRAVEL_ITEM_SELECT_AREA_STAGE_FORMAT" );
			m_areaStageLabel.text = string.Format( format, stage_data.area_id, stage_data.stage_id );
			
			// ミッション.
			m_mainMission.m_explanationLabel.text = stage_data.message;
			if ( stage_data.is_clear > 0 )
			{
				m_mainMission.m_clearMark.PlayStay();
			}
			
			// Only as many sub-missions are shown as there are both UI slots and data entries.
			int min = UnityEngine.Mathf.Min( m_subMissionArray.Length, stage_data.sub_mission_list.Length );
			for ( int i = 0; i < min; ++i )
			{
				TravelEventCommon.Mission    mission = m_subMissionArray[i];
				Network.TravelEventSubMissionData sub_mission_data = stage_data.sub_mission_list[i];
				mission.m_explanationLabel.text = sub_mission_data.message;
				if ( sub_mission_data.is_clear > 0 )
				{
					mission.m_clearMark.PlayStay();
				}
			}
			
			// ステージセル.
			UiTravelEventStageCell stageCell = UiTravelEventStageCell.Create( m_cellRoot, 0 );
			stageCell.DisableButtonBehavior();
			stageCell.SetStageData( stage_data, in_isResult:false );
		}
		
		/// <summary>
		/// チャンスタイム時間表示
		/// </summary>
		private double update_change_time_label( float in_currentStartupTime )
		{
			string timeString;
			// For example, 90 s reported and 30 s elapsed leaves 60 s, which is shown as 01:00.
			double elapsed_time = in_currentStartupTime - m_chanceTimeCountDownBaseTime;
			double remaining_time = m_chanceTimeRemaining - elapsed_time;
			if ( remaining_time > 0.0 )
			{
				timeString = new System.DateTime( 0 ).AddSeconds( remaining_time ).ToString("mm:ss");
			}
			else
			{
				timeString = "00:00";
			}

			if ( m_chanceTimeLabel != null )
			{
				string format = Framework.LocalizationManager.Get( "SELECT_ITEM_CHANCE_ITEM_REMAIN_TIME_FORMAT" );
				m_chanceTimeLabel.text = string.Format( format, timeString );
			}
			
			// Becomes negative after expiry; UiUpdate uses this to wait until it passes -5 before
			// hiding the object.
			return remaining_time; // 残り秒
		}
	}
}
