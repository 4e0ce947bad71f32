/*
 * Shows the missions of one type, daily or limited, as a scrolling grid of cells. The opener sets
 * MissionListResponse, MissionDataList and MissionType before the window starts, and preparation
 * completes at once. UiStart then fills the shared header (type label, icon, bonus marker and
 * remaining time), and after that creates one HomeOrderCell per mission. When a limited list opens
 * while the network data marks a new limited mission, a coroutine reports it as viewed, clears
 * that mark and refreshes the home and HomeMissionTop badges.
 */
using Framework;
using Telrorex.Network;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;


namespace Telrorex
{
	public class HomeMissionList : UiWindow
	{

		[Header(" - Prefabs")]
		[SerializeField] private GameObject _orderCellPrefab;

		[Header(" - Components")]
		[SerializeField] private GameObject _remainTimeLabelObj;
		[SerializeField] private GameObject _dailyMissionBonusObj;

		[SerializeField] private UIGrid _grid;
		[SerializeField] private UIScrollView _scrollView;
		[SerializeField] private UILabel _missionTypeLabel;
		[SerializeField] private UILabel _remainTimeLabel;
		[SerializeField] private UISprite _centerMissionSprite;

		public GameMissionListResponse _missionListResponse;
		private List<MissionData> _missionDataList;
		private TimeSpan _missionRemainTime = TimeSpan.Zero;

		private HomeMissionTop.eMissionType _missionType = HomeMissionTop.eMissionType.Daily;

		/// <summary>
		/// Floor for the remaining-time label: any time at or under this many minutes is shown as
		/// this value.
		/// </summary>
		private static readonly int MIN_REMAIN_TIME_DISP = 1; // 表示する最低の残り時間(分)

		//----------------------------------------------------------------------
		#region Properties
		//----------------------------------------------------------------------

		public GameMissionListResponse MissionListResponse {
			get { return _missionListResponse; }
			set { _missionListResponse = value; }
		}

		public List<MissionData> MissionDataList {
			get { return _missionDataList; }
			set {
				_missionDataList = value;

				// Reads Count, so the list must not be null. The first mission's remain_time_milli
				// stands for the whole list. An empty list gives zero, which the label shows as
				// the one-minute floor.
				var remain = value.Count > 0 ? value[0].remain_time_milli : 0;
				_missionRemainTime = TimeSpan.FromMilliseconds(remain);
			}
		}

		public HomeMissionTop.eMissionType MissionType {
			get { return _missionType; }
			set { _missionType = value; }
		}

		//----------------------------------------------------------------------
		#endregion

		//----------------------------------------------------------------------
		#region Public Methods
		//----------------------------------------------------------------------

		protected override void UiAwake() {
			base.UiAwake();
		}

		protected override void onStartPreparing() {
			// Nothing is fetched here, because all data arrives through the properties, so the
			// window reports itself ready immediately.
			selfPrepared = true;
		}

		protected override void UiStart() {
			base.UiStart();

			initializePageContent();
		}

		//----------------------------------------------------------------------
		#endregion

		//----------------------------------------------------------------------
		#region Private Methods
		//----------------------------------------------------------------------

		// 各ミッション情報をページに表示する
		private void initializePageContent() {
			setUiElements();
			initializeMissionList();
		}

		// ページ全体に共通して反映される値
		private void setUiElements() {
			if (MissionType == HomeMissionTop.eMissionType.Daily) {
				_missionTypeLabel.text = Localization.Get("MISSION_DAILY");
				_centerMissionSprite.spriteName = "icon_mission_daily";
				// Dailyミッションの時だけボーナスの有無に関して関与している
				var isActive = MissionListResponse.daily_mission_sale_flg == 1; //プレゼントあり＝1
				_dailyMissionBonusObj.SetActive(isActive);
			}
			else if (MissionType == HomeMissionTop.eMissionType.Limited ) {
				var critic_event = MissionListResponse.critic_event;
				_missionTypeLabel.text = Localization.Get("MISSION_LIMITED");
				// The localized generic title is kept unless critic_event carries a name.
				if (critic_event.name != null) {
					_missionTypeLabel.text = critic_event.name;
				}
				_centerMissionSprite.spriteName = "icon_mission_limited";

				if( critic_event.event_type == (int)GameDef.ePRIZE_TYPE.CRITIC){
					_centerMissionSprite.spriteName = "icon_mission_limited_c";
				}
				_dailyMissionBonusObj.SetActive(false);
				
				if ( PorthosComm.networkData.isNewLimitedMission ) {
					// 新規リミテッドが解禁された時の表示
					StartCoroutine (co_limited_mission_viewed ());
				}
			}

			// Runs for both types and uses the time captured when MissionDataList was set.
			_remainTimeLabelObj.SetActive(true);
			_remainTimeLabel.text = GetRemainTimeFormattedStr(_missionRemainTime);
		}

		// ミッションリストの各ミッション
		private void initializeMissionList() {
			List<MissionData> sortedList = new List<MissionData> ();
			if (MissionType == HomeMissionTop.eMissionType.Daily) {
				// Daily missions keep the server's order; this uses the same list instance.
				sortedList = MissionDataList;
			} else {
				// Limited missions are split stably, uncleared first and cleared after, each group
				// in its original order. Example: [A cleared, B, C cleared, D] becomes [B, D, A,
				// C].
				List<MissionData> clearedList = new List<MissionData>();
				foreach(var m in MissionDataList){
					if (m.is_clear == 1) {
						clearedList.Add (m);
					} else {
						sortedList.Add (m);
					}
				}
				sortedList.AddRange (clearedList);
			}

			for (int i = 0; i < sortedList.Count; i++) {
				var order = sortedList[i];
				// Each cell is parented under the grid and receives its data now; the cell fills
				// its own widgets later in its Start.
				GameObject orderCell = UiManager.Instance.Instantiate(_orderCellPrefab, UiManager.TAG_DEFAULT, _grid.transform);
				HomeOrderCell orderCellComponent = orderCell.GetComponent<HomeOrderCell > ();
				orderCellComponent.SetMissionData (MissionType, order);
			}
			// Repositioning after every cell exists lays them all out, and the scrollbars are then
			// updated to the new content size.
			_grid.repositionNow = true;
			_grid.Reposition ();
			_scrollView.UpdateScrollbars ();
		}

		/// <summary>
		/// Picks the largest non-zero unit. Examples: 2 days 5 hours gives the days text with 2; 3
		/// hours 40 minutes gives hours with 3; 5 minutes gives minutes with 5. Exactly 1 minute,
		/// 30 seconds or zero all fall to the floor and show 1.
		/// </summary>
		private string GetRemainTimeFormattedStr(TimeSpan in_remainTime){
			string str = null;
			if( in_remainTime.Days > 0 ){
				str = string.Format( Localization.Get ("MISSION_REMAIN_DAYS"), in_remainTime.Days);
			}
			else if( in_remainTime.Hours > 0 ){
				str = string.Format( Localization.Get ("MISSION_REMAIN_HOURS"), in_remainTime.Hours);
			}
			else if( in_remainTime.Minutes > MIN_REMAIN_TIME_DISP ){
				str = string.Format( Localization.Get ("MISSION_REMAIN_MINS"), in_remainTime.Minutes);
			}
			else {
				str = string.Format (Localization.Get ("MISSION_REMAIN_MINS"), MIN_REMAIN_TIME_DISP );
			}			
			return str;
		}

		private IEnumerator co_limited_mission_viewed() {

			// The response is ignored. The coroutine only waits for the request to end, then
			// clears the new-limited mark whether or not the request succeeded.
			var comm = gameObject.AddComponent<SimServerComm>();
			comm.RequestComm(GameLimitedMissionViewedRequest.Create(), (success, response) => {
			});
			while (comm.isCommunicating) {
				yield return null;
			}

			PorthosComm.networkData.isNewLimitedMission = false;
			PorthosHome.SetBadge ();
			// HomeMissionTop may already be gone, so its badge is refreshed only while an instance
			// is registered.
			if (HomeMissionTop.Exists) {
				HomeMissionTop.Instance.UpdatePosterBadge (HomeMissionTop.eMissionType.Limited);
			}

			GameObject.Destroy (comm);
		}

		//----------------------------------------------------------------------
		#endregion
	}
}
