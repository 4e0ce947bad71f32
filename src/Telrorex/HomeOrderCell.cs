/*
 * Displays one mission row in the mission list. The list window creates the cell and calls
 * SetMissionData in the same frame, so RefData and MissionType are set before Unity runs Start.
 * Start reads them once to fill the icons, lock state, title, bonus marker, clear state, level,
 * progress and cast icon. The property setters switch child objects on and off directly. The info
 * button opens the detail dialog with the same data and type.
 */
using Framework;
using Framework.Generic;
using Telrorex.Network;
using UnityEngine;

namespace Telrorex 
{
	public class HomeOrderCell : MonoBehaviour
	{
		[SerializeField] private GameObject _objInactiveWhenLock;
		[SerializeField] private GameObject _lockObj;
		[SerializeField] private GameObject _levelObj;
		[SerializeField] private GameObject _clearMarkObj;
		[SerializeField] private GameObject _popUpObj; // 未クリア時のNEWの文字
		[SerializeField] private GameObject _dailyMissionBonusIconObj;
		[SerializeField] private GameObject _checkerObj; // クリア時のチェック
		[SerializeField] private GameObject _criticIconObj; // CRITICクリアで入手出来るチケット

		[SerializeField] private UIButton _baseButton; // ボタン全体

		[SerializeField] private UILabel _titleLabel; // オーダー情報
		[SerializeField] private UILabel _levelLabel; // レベル表示
		
        [SerializeField] private UILabel _currentValueLabel; // 現在値
        [SerializeField] private UILabel _targetValueLabel; // 目標値
		[SerializeField] private UISprite _countTypeIcon; // 必要プレイ回数の分類表示
		[SerializeField] private UISprite _prizeTypeIcon; // プレゼントの分類表示
		[SerializeField] private UISprite _castChallengeIcon; // キャスト

		[SerializeField] private UIProgressBar _percentGauge; // 進捗ゲージ

		// ミッションのデータ
		private MissionData _refData;


		private bool _missionClear	= false;
		private bool _missionLock   = false;

        /// <summary>
        /// Holds an eMissionType value as an int; it is -1 until SetMissionData runs.
        /// </summary>
        private int _missionType = -1;
        
		//----------------------------------------------------------------------
		#region Properties
		//----------------------------------------------------------------------

		public bool MissionClear {
			get { return _missionClear; }
			// Clearing shows the check and the clear mark and fires the mark's "in" trigger, which
			// expects an Animator under the mark. Both branches hide the NEW text.
			set {
				_missionClear = value;
				if(_missionClear){
					_checkerObj.SetActive(true);
					_clearMarkObj.SetActive(true);
					_clearMarkObj.GetComponentInChildren<Animator>().SetTrigger("in");
					_popUpObj.SetActive(false);
				}
				else{
					_clearMarkObj.SetActive(false);
					_popUpObj.SetActive(false);
					_checkerObj.SetActive(false);
				}
			}
		}

		public bool MissionLock {
			get { return _missionLock; }
			set {
				_missionLock = value;

				// Locked cells keep a white disabled color. Start also turns off the button
				// collider, so a locked cell cannot be tapped.
				if(_missionLock){
					_baseButton.disabledColor = Color.white;
					_objInactiveWhenLock.SetActive(false);
					_lockObj.SetActive(true);
				}
				else{
					_objInactiveWhenLock.SetActive(true);
					_lockObj.SetActive(false);
				}
			}
		}

		public int Level {
			set {
				// Reads MissionType, so that must be set first. Example: a limited mission at
				// level 3 shows "3". A daily one at level 3, or any mission at level 0, hides the
				// level.
				if (MissionType != (int)HomeMissionTop.eMissionType.Daily && value > 0) {
					_levelObj.SetActive (true);
					_levelLabel.text = value.ToString ();
				} else {
					_levelObj.SetActive (false);
				}
			}
		}

		public int CastChallengeID {
			set {
				// A negative id hides the cast icon. Otherwise the atlas and sprite come from
				// CommonContainer's lookup for that id.
				if (value >= 0) {
					Pair<UIAtlas, string> castDisplayer = CommonContainer.FindMiddleIconSpriteData (value);
					_castChallengeIcon.atlas = castDisplayer.first;
					_castChallengeIcon.spriteName = castDisplayer.second;
				} else {
					_castChallengeIcon.gameObject.SetActive (false);
				}
			}
		}
        public int MissionType{
            get { return _missionType; }
            set { _missionType = value; }
        }
        //実際に中身をもたせるプロパティ
        public MissionData RefData
		{
			get { return _refData; }
			set { _refData = value; }
		}
		//----------------------------------------------------------------------
		#endregion

		//----------------------------------------------------------------------
		#region MonoBehaviour Methods
		//----------------------------------------------------------------------
		void Awake()
		{
		}

		// Use this for initialization
		void Start()
		{
			// 各種リソースはワンタイムでよい
			_countTypeIcon.spriteName = GetPlayCountTypeSpriteName(RefData.count_type, MissionType);
			_prizeTypeIcon.spriteName = HomeStatics.PrizeNameToSpriteName((GameDef.ePRIZE_TYPE)RefData.prize_type, RefData.prize_id);

			// ロック状態
			MissionLock = (RefData.is_lock == 1) ? true : false;

			// ロック状態ならステータスを表示しない
			if( MissionLock ){
				// A locked cell skips everything below, so its title, clear state, level, progress
				// and cast icon stay as they are in the prefab.
				_baseButton.GetComponent<Collider>().enabled = false;
			}else{
				// 各種変動値はその都度上書き
				_titleLabel.text = RefData.title;

				// ボーナスアイコンの有無
				_dailyMissionBonusIconObj.SetActive(RefData.sale_flg == 1 ? true : false);

				// クリア状態
				MissionClear = (RefData.is_clear == 1) ? true : false;

				// レベル
				Level = RefData.level;

				setPercent(RefData.value, RefData.clear_value);

				// キャラアイコン
				if( RefData.event_type == (int)GameDef.ePRIZE_TYPE.CRITIC){
					// Missions whose event_type is CRITIC hide the cast icon and show
					// _criticIconObj instead.
					CastChallengeID = -1;
					_criticIconObj.SetActive (true);
				}else{
					CastChallengeID = RefData.character_id;
					_criticIconObj.SetActive (false);
				}
			}
		}
		
		// Update is called once per frame
		void Update()
		{
		}

		void OnDestroy(){
		}
		//----------------------------------------------------------------------
		#endregion

		//----------------------------------------------------------------------
		#region Public Methods
		//----------------------------------------------------------------------

		/// <summary>
		/// 各ミッションのオーダー表示
		/// </summary>
		public void SetMissionData(HomeMissionTop.eMissionType missionType, MissionData missionData) {
			// Only stores the data; the widgets are filled in Start, so calling this after Start
			// has run does not refresh the cell.
			RefData = missionData;
			MissionType = (int)missionType;
		}

		/// <summary>
		/// 詳細モーダル表示
		/// </summary>
		public void OnClickInfo() 
		{
			// Passes the same data and int mission type to the dialog on the middle panel.
			UiDialogFactory.OpenOrder(RefData, MissionType, UiManager.ePanel.Middle, false);
		}

		//----------------------------------------------------------------------
		#endregion

		//----------------------------------------------------------------------
		#region Private Methods
		//----------------------------------------------------------------------
		private void setPercent(int curValue, int targetValue)
		{
			// Example: current 7 and target 10 give "7 / " and "10", with the gauge at 0.7.
			_currentValueLabel.text = string.Format("{0} / ", curValue.ToString());
			_targetValueLabel.text = targetValue.ToString();
			
			_percentGauge.value = (float)curValue/(float)targetValue;
		}


        /// <summary>
        /// スプライト設定
        /// </summary>
		public static string GetPlayCountTypeSpriteName(int in_play_count_type, int mission_type = 1) {
			string sprite_name = null;
            // Limited missions always use the event sprite. Otherwise OnePlay maps to the 1-play
            // sprite, Total and Passive share the total sprite, and any other count type returns
            // null. The default mission_type of 1 is Daily's index in eMissionType.
            if (mission_type == (int)(HomeMissionTop.eMissionType.Limited))
            {
                sprite_name = "order_type_event";
            }
            else{
                switch ((GameDef.eMISSION_COUNT_TYPE)in_play_count_type)
                {
                case GameDef.eMISSION_COUNT_TYPE.OnePlay:
                    sprite_name = "order_type_1play";
                    break;
                case GameDef.eMISSION_COUNT_TYPE.Total:
                case GameDef.eMISSION_COUNT_TYPE.Passive:
                    sprite_name = "order_type_total";
                    break;
                }
            }
			return sprite_name;
		}

		//----------------------------------------------------------------------
		#endregion
	}
}
