/*
 * Shows the detail dialog for one mission. Setting RefData fills every widget at once and reads
 * MissionType, so the opener should set MissionType first. Otherwise the remaining-time row and
 * the type icon follow the -1 default. UiStart plays the clear-mark animation when the clear icon
 * is active.
 */
using Framework;
using Telrorex.Network;
using System;
using UnityEngine;

namespace Telrorex 
{
	public class HomeOrderDialog : UiDialog
	{
		[Header("- Components")]
		[SerializeField] private GameObject _missionClearIcon;
		[SerializeField] private Animator _clearMarkAnimator;
		[SerializeField] private GameObject _timeRemainObj;
		[SerializeField] private GameObject _dailyMissionBonusIconObj;
		[SerializeField] private UILabel _timeRemainLabel;
        [SerializeField] private UILabel _prizeLabel;
        [SerializeField] private UISprite _missionTypeIcon;
        [SerializeField] private UISprite _prizeTypeIcon;

		private MissionData _refData;
		private int _missionType = -1;

		private static readonly int MIN_REMAIN_TIME_DISP = 1; // 表示する最低の残り時間(分)

		//----------------------------------------------------------------------
		#region Properties
		//----------------------------------------------------------------------

        public bool MissionClear {
			// There is no backing field: the clear state is the active state of the clear icon
			// itself.
			get { return _missionClearIcon.activeSelf; }
			set { _missionClearIcon.SetActive(value); }
		}

        public int MissionType {
            get { return _missionType; }
            set { _missionType = value; }
        }
        
        public MissionData RefData
        {
			get { return _refData; }
            set{
				_refData = value	;
				
				MissionClear = (value.is_clear == 1);

				// The "#,0" format groups thousands, so 12345 becomes "12,345".
				_prizeLabel.text = string.Format( LocalizationManager.Get("MISSION_REWARD_AMOUNT"), value.prize_num.ToString("#,0"));
                _prizeTypeIcon.spriteName = HomeStatics.PrizeNameToSpriteName((GameDef.ePRIZE_TYPE)value.prize_type, value.prize_id);

				// ボーナスアイコンの有無
				bool isActive = value.sale_flg == 1;
				_dailyMissionBonusIconObj.SetActive(isActive);
				if (isActive){
					_prizeLabel.color = Color.red;
				}

				// Posters hide the remaining time. Every other type, including the -1 default,
				// shows it.
				bool isRemainTimeActive = MissionType != (int)HomeMissionTop.eMissionType.Poster;
				_timeRemainObj.SetActive( isRemainTimeActive );

				if(isRemainTimeActive){
					// Each mission's own remain_time_milli is used here, while the list header
					// uses only the first mission's value.
					TimeSpan remain = TimeSpan.FromMilliseconds(value.remain_time_milli);
					_timeRemainLabel.text = GetRemainTimeFormattedStr(remain);
				}

				// ミッションタイプアイコン
				_missionTypeIcon.spriteName = GetMissionTypeSpriteName(MissionType);
			}
		}
		//----------------------------------------------------------------------
		#endregion

		//----------------------------------------------------------------------
		#region Public Methods
		//----------------------------------------------------------------------
		protected override void UiStart()
		{
			// MissionClear reads the icon's active state, which the RefData setter has already
			// set.
			if ( MissionClear ) {
				_clearMarkAnimator.SetTrigger ("in");
			}
		}

		/// <summary>
		/// Poster and any value outside the enum fall to the normal icon. Limited picks its variant
		/// by RefData's event_type and checks that RefData is not null first.
		/// </summary>
		private string GetMissionTypeSpriteName(int in_mission_type){
			string sprite_name = null;

			switch( (HomeMissionTop.eMissionType)in_mission_type ){
			case HomeMissionTop.eMissionType.Poster: // ポスター
			default:
				sprite_name = "icon_mission_normal";
				break;
			case HomeMissionTop.eMissionType.Daily: // デイリー
				sprite_name = "icon_mission_daily";
				break;
			case HomeMissionTop.eMissionType.Limited: // リミテッド
				if( RefData != null && RefData.event_type == (int)(GameDef.ePRIZE_TYPE.CRITIC) ){
					sprite_name = "icon_mission_limited_c";
				}else{
					sprite_name = "icon_mission_limited";
				}
				break;
			}
			return sprite_name;
		}

		/// <summary>
		/// Uses the same rule as the list window: the largest non-zero unit wins, and anything at
		/// or under one minute shows 1. Example: 1 day 23 hours shows the days text with 1.
		/// </summary>
		private string GetRemainTimeFormattedStr(TimeSpan in_remainTime){
			string str = null;
			if( in_remainTime.Days > 0 ){
				str = string.Format (Localization.Get ("MISSION_REMAIN_DAYS"), in_remainTime.Days);
			}
			else if( in_remainTime.Hours > 0 ){
				str = string.Format (Localization.Get ("MISSION_REMAIN_HOURS"), in_remainTime.Hours);
			}
			else if( in_remainTime.Minutes > MIN_REMAIN_TIME_DISP ){
				str = string.Format (Localization.Get ("MISSION_REMAIN_MINS"), in_remainTime.Minutes);
			}
			else {
				str = string.Format (Localization.Get ("MISSION_REMAIN_MINS"), MIN_REMAIN_TIME_DISP );
			}			
			return str;
		}
		//----------------------------------------------------------------------
		#endregion
	}
}
