/*
 * Runs the mission top screen with three entries: poster, daily and limited. Preparation sends one
 * mission-list request, and its callback fills the poster, daily and limited lists and the
 * new-limited flag. Only after a successful reply is the response stored, the buttons and badges
 * set up, and the window marked prepared. The daily and limited buttons then open HomeMissionList
 * with that response and the matching list. The static Instance is registered in UiAwake and
 * cleared on destroy, so HomeMissionList can refresh the limited badge. On a first visit, a
 * tutorial runs over the screen.
 */
using Framework;
using Telrorex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Telrorex {
	public class HomeMissionTop : UiWindow {

		// TabのGameObjectのリスト
		[SerializeField] private List<GameObject> _popUpMarkObjList; // ミッション種別ごとのNew表示
		[SerializeField] private GameObject _dailyMissionBonusIcon;

		[SerializeField] private GameObject _objInactiveNoLimited;
		[SerializeField] private GameObject _comingSoonLimited;
		[SerializeField] private UIButton _limitMissionButton;
		[SerializeField] private UISprite _limitMissionSprite;
		[SerializeField] private UILabel _limitMissionTitle;
		[SerializeField] private UILabel _limitMissionDeadline;


		//----------------------------------------------------------------------
		[Header("- PosterMission")]
		[SerializeField] private GameObject _posterMissionPrefab;
		//----------------------------------------------------------------------

		//--------------[Components]------------------
		[Header("- Components")]
		[SerializeField] private List<GameObject> _clearMarkObjList = new List<GameObject>();
		//--------------------------------------------

		private GameMissionListResponse _missionListResponse;
		private List<PosterData> _posterDataList = new List<PosterData>();
		private List<MissionData> _dailyMissionList = new List<MissionData>();
		private List<MissionData> _limitMissionList = new List<MissionData>();

		/// <summary>
		/// Equals the number of eMissionType values, three here. initializeMissionTop loops over
		/// this many indexes into _popUpMarkObjList and _clearMarkObjList, so each list needs one
		/// entry per value in enum order (Poster 0, Daily 1, Limited 2).
		/// </summary>
		private int _numOfMissionType = Enum.GetNames(typeof(eMissionType)).Length;

		//----------------------------------------------------------------------
		#region Properties
		//----------------------------------------------------------------------

		private static HomeMissionTop _instance = null;
		public static HomeMissionTop Instance {
			get {
				return _instance;
			}
			set {
				_instance = value;
			}
		}
		public static bool Exists {
			get { return _instance != null; }
		}
		public GameMissionListResponse MissionListResponse {
			get { return _missionListResponse; }
			set { _missionListResponse = value; }
		}

		public List<PosterData> PosterDataList {
			get { return _posterDataList; }
			set { _posterDataList = value; }
		}
		//----------------------------------------------------------------------
		#endregion

		private bool m_is_firstExecute = false;

		//----------------------------------------------------------------------
		#region Public Methods
		//----------------------------------------------------------------------

		protected override void UiAwake() {
			Instance = this;
			base.UiAwake();
			// The tutorial is due while the MISSION_FIRST tutorial flag is not yet set.
			m_is_firstExecute = !PorthosComm.networkData.CheckTutorialFlag (GameDef.eTUTORIAL_FLAG_TYPE.MISSION_FIRST);
		}

		protected override void onStartPreparing() {
			// ミッション情報(daily/limitミッション、ポスター情報)を取得(コミュ完了にて準備完了)
			StartCoroutine(requestAllMissionInfo());
		}

		protected override void UiStart() {
			if (m_is_firstExecute) {
				StartCoroutine (tutorial ());
			}
			base.UiStart();

			UiHomeInfoManager.Overwrite("INFO_MISSION");
		}

		protected override void UiOnDestroy() {
			// Clearing the registration makes Exists false, so HomeMissionList skips its badge
			// update.
			Instance = null;
		}

		public enum eMissionType {
			Poster,
			Daily,
			Limited,
		}

		public void OnOrderTopClickNormal() {
			// Posters open as an overlay pushed onto the home UI, not through the list window.
			HomeManager.PushUiReq(_posterMissionPrefab, Home.ePushUiAction.Overlay);
		}

		public void OnOrderTopClickDaily() {
			eMissionType missionType = eMissionType.Daily;
			UiWindowFactory.OpenMissionList(_missionListResponse, _dailyMissionList, missionType);
		}
		public void OnOrderTopClickLimited() {
			eMissionType missionType = eMissionType.Limited;
			UiWindowFactory.OpenMissionList(_missionListResponse, _limitMissionList, missionType);
		}

		/// <summary>
		/// Entry point for other windows; the enum value doubles as the index into the badge object
		/// list.
		/// </summary>
		public void UpdatePosterBadge(eMissionType in_mission_type){
			updatePosterBadge ((int)in_mission_type);
		}

		//----------------------------------------------------------------------
		#endregion

		//----------------------------------------------------------------------
		#region Private Methods
		//----------------------------------------------------------------------

		private IEnumerator requestAllMissionInfo () {

			// daily/limitミッション情報を取得
			var comm = gameObject.AddComponent<SimServerComm>();

			// Written by the callback and read only after the request ends. It stays null if the
			// reply fails or is not a GameMissionListResponse.
			GameMissionListResponse missionListResponse = null; // リクエストで使用

			PosterDataList.Clear();
			comm.RequestComm(GameMissionListRequest.Create(), (success, response) => {
				
				if (success) {
					missionListResponse = response as GameMissionListResponse;
					if (null != missionListResponse)
					{
						PosterDataList.AddRange(missionListResponse.poster_list);
						_dailyMissionList.AddRange(missionListResponse.daily_mission_list);
						_limitMissionList.AddRange(missionListResponse.limited_mission_list);

						// Kept in shared network data, so the badge logic and HomeMissionList can
						// read it and later clear it.
						PorthosComm.networkData.isNewLimitedMission = missionListResponse.is_new_limited_mission == 1;
					}
				}
			});
			while (comm.isCommunicating)
			{
				yield return null;
			}
			// リクエスト成功時の処理
			if (comm.isSuccess)
			{

				// On failure nothing is stored and selfPrepared stays false, so preparation never
				// completes. The comm component is destroyed in both cases.
				MissionListResponse = missionListResponse;

				initializeMissionTop(missionListResponse);

				selfPrepared = true;
			}
			GameObject.Destroy(comm);
		}

		// ミッショントップ画面UIの更新
		private void initializeMissionTop(GameMissionListResponse in_missionListResponse){
			_limitMissionSprite.spriteName = "icon_mission_limited";
			// The limited entry is active only when the reply held at least one limited mission.
			bool isActive = _limitMissionList.Count > 0;
			setLimitedMissionActive (isActive, in_missionListResponse);

			// 各ミッションボタンにチェックを入れる
			for (int i=0; i < _numOfMissionType; i++) {
				updatePosterBadge (i);

				if (i == (int)eMissionType.Poster) {
					_clearMarkObjList [i].SetActive (false);
				} else {
					var missionList = (i == (int)eMissionType.Daily) ? _dailyMissionList : _limitMissionList;
					// A clear mark needs a non-empty list in which every mission has is_clear
					// other than 0. Examples: [1,1,0] stops at the third item with false; [] gives
					// false; [1,1] gives true and fires the mark's "in" trigger if it has an
					// Animator.
					bool isAllClear = missionList.Count > 0 ? true : false;
					if (isAllClear) {
						for (int j = 0; j < missionList.Count; j++) {
							if( missionList[j].is_clear == 0 ){
								isAllClear = false;
								break;
							}
						}
					}
					_clearMarkObjList[i].SetActive(isAllClear);
					if (isAllClear) {
						Animator anim = _clearMarkObjList [i].GetComponentInChildren<Animator> ();
						if (anim != null) {
							anim.SetTrigger ("in");
						}
					}
				}
			}

			// ボーナスアイコンの有無
			bool isBonusActive = in_missionListResponse.daily_mission_sale_flg == 1; //ボーナスあり＝1
			_dailyMissionBonusIcon.SetActive(isBonusActive);
		}

		/// <summary>
		/// With limited missions, this shows the content, the deadline from limited_mission_end_tm,
		/// and the critic_event sprite and title. Without them, it shows the coming-soon object and
		/// disables the button and its UIPlayAnimation components, so a press neither acts nor
		/// animates. It then greys the sprite.
		/// </summary>
		private void setLimitedMissionActive(bool in_isActive, GameMissionListResponse in_missionListResponse){
			if (in_isActive) {
				_objInactiveNoLimited.SetActive (true);
				_comingSoonLimited.SetActive (false);
				_limitMissionDeadline.text = string.Format(Localization.Get("MISSION_LIMITED_DATE"), in_missionListResponse.limited_mission_end_tm);

				var critic_event = in_missionListResponse.critic_event;
				if( critic_event.event_type == (int)GameDef.ePRIZE_TYPE.CRITIC){
					_limitMissionSprite.spriteName = "icon_mission_limited_c";
				}
				if (critic_event.name != null) {
					_limitMissionTitle.text = critic_event.name;
				}
			} else {
				_objInactiveNoLimited.SetActive (false);
				_comingSoonLimited.SetActive (true);
				_limitMissionButton.enabled = false;
				var uiPlayAnims = _limitMissionButton.GetComponents<UIPlayAnimation> ();
				foreach (var a in uiPlayAnims) {
					a.enabled = false;
				}
				_limitMissionSprite.color = Color.gray;
			}
		}

		/// <summary>
		/// Daily falls to the default branch and never shows a badge. Limited follows the shared
		/// new-limited flag. Poster shows a badge when any poster has is_open 0. A shown badge sets
		/// its Animator's "on" bool when one exists.
		/// </summary>
		private void updatePosterBadge(int missionTypeIndex){ // missionTypeIndexは_popUpMarkObjList[missionTypeIndex]相当に使用
			bool isNew = false;
			switch( missionTypeIndex ){
			case (int)eMissionType.Limited:
				isNew = PorthosComm.networkData.isNewLimitedMission;
				break;
			case (int)eMissionType.Poster:
				isNew = PosterDataList.Exists( (PosterData d) => { return d.is_open  == 0; } ); // is_open: 0が未受取
				break;
			default:
				break;
			}

			_popUpMarkObjList [missionTypeIndex].SetActive(isNew);

			if( isNew ){
				Animator anim = _popUpMarkObjList[missionTypeIndex].GetComponentInChildren<Animator>();
				if( anim != null ){
					anim.SetBool ("on", true);
				}
			}
		}

		/// <summary>
		/// Order matters: buttons are locked and half a second passes, the five balloon texts are
		/// shown and awaited, and only then are buttons unlocked and the MISSION_FIRST flag sent.
		/// </summary>
		private IEnumerator tutorial(){
			yield return StartCoroutine (initialize_tutorial ());

			yield return StartCoroutine (UiDialogFactory.OpenTutorialHooBalloon (DialogTutorialHooBalloon.ePosition.Middle, true, false,
				new string[]{"TUTORIAL_HOME_MISSION_1_1", "TUTORIAL_HOME_MISSION_1_2", "TUTORIAL_HOME_MISSION_1_3", "TUTORIAL_HOME_MISSION_1_4", "TUTORIAL_HOME_MISSION_1_5" }).WaitForResponse ());
			finalize_tutorial (GameDef.eTUTORIAL_FLAG_TYPE.MISSION_FIRST);
		}

		private IEnumerator initialize_tutorial(){
			// Locks this window's buttons and the home status buttons; finalize_tutorial reverses
			// both calls with the flags swapped.
			Util.SetEnableButtons (gameObject, false, true);
			HomeStatus.SetButtonEnable (false, true);
			yield return new WaitForSeconds(0.5f);
		}

		private void finalize_tutorial(GameDef.eTUTORIAL_FLAG_TYPE in_game_def){
			Util.SetEnableButtons (gameObject, true, false);
			HomeStatus.SetButtonEnable (true, false);
			PorthosComm.SendTutorialFlag (in_game_def, false, null);
		}

		//----------------------------------------------------------------------
		#endregion
	}
}
