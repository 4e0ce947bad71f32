/*
 * Shows the weekly theater event clear result window. Preparation waits until the home manager is
 * initialized and idle. On start it takes the last entry of the friend ranking event's clear level
 * list as the current clear. From that entry it sets up to three season icons, spawns one event
 * cell for the point gauge, and shows the clear prize and a next-mission message. The screen fade
 * is lifted on the first update after the window is Opened, and destroying the window clears the
 * home manager's child-busy state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class EventTheaterWeekClear : UiWindow
	{
		[SerializeField][Header("- Prefab")] private GameObject _eventCellPrefab;
		[SerializeField] private UILabel _msgLabel;

		[Header("- DailyMissionData")]
		// 活動の各セル
		[SerializeField]
		private Transform _eventTheaterWeekCellPos;
		[SerializeField]
		private UISprite _clearBonusIcon;
		[SerializeField]
		private UILabel _clearBonusAmount;

		private Network.FriendRankingEventData _eventData;
		private Network.FriendRankingEventClearData _clearData;

		/// <summary>
		/// Number of season icons handled. set_icons indexes _eventTheaterWeekClearIconList up to
		/// this count, so the inspector list needs at least three entries. set_msg treats a level
		/// at or above it as all seasons cleared.
		/// </summary>
		private static int EVENT_RANKING_MAX_NUM = 3;
		
		[SerializeField]
		[Header("- Component")]
		private List<eventTheaterWeekClearIcon> _eventTheaterWeekClearIconList = new List<eventTheaterWeekClearIcon>();
		
		[System.Serializable]
		public class eventTheaterWeekClearIcon
		{
			public UISprite _clearIcon;
			public UISprite _notClearIcon;
			public Animator _iconAnimator;
		}
		
		/// <summary>
		/// Set once the fade has started, so UiUpdate calls Fade.Start only one time.
		/// </summary>
		private bool _fadeOK = false;



		/////////////////////////////////////

		protected override void UiAwake()
		{
			base.UiAwake();
			HomeContainer.CreateCracker(rootAnimatorController.transform, gameObject);
		}

		protected override void onStartPreparing()
		{
			StartCoroutine(co_Prepare());
		}

		protected override void UiStart()
		{
			_eventData = PorthosComm.networkData.friendRankingEventData;
			// Takes the last element of clear_level_list; an empty list would make this index -1.
			_clearData = _eventData.clear_level_list[_eventData.clear_level_list.Length - 1];

			set_icons();
			
			create_cell();
			
			set_msg();
		}

		protected override void UiUpdate()
		{
			base.UiUpdate();
			
			if(!_fadeOK && Opened)
			{
				Fade.Start(Color.clear);
				_fadeOK = true;
			}
		}

		protected override void UiOnDestroy()
		{
			base.UiOnDestroy();

			SingletonBase<HomeManager>.Instance.ClearChildBusy();
		}

		//////////////////////////////////////////
		//
		//	以下PRIVATE
		//
		//////////////////////////////////////////

		/// <summary>
		///	シーズン終了時にアイコンの状態設定を行う
		/// </summary>
		private void set_icons()
		{
			// With level 2, icons 0 and 1 show cleared and icon 2 shows not cleared, and only icon
			// 1 gets the "on" trigger. Level 0 shows every icon as not cleared and triggers no
			// animation.
			int clear_level = _clearData.level;
			
			for(int i = 0; i < EVENT_RANKING_MAX_NUM; ++i)
			{
				eventTheaterWeekClearIcon clear_icon_data = _eventTheaterWeekClearIconList[i];
				
				// クリアしたシーズンのアイコン設定
				if(i < clear_level)
				{
					clear_icon_data._clearIcon.gameObject.SetActive(true);
					clear_icon_data._notClearIcon.gameObject.SetActive(false);

					//最後に獲得したシーズンのアイコンにはアニメーションを設定
					if(i == clear_level - 1)
					{
						clear_icon_data._iconAnimator.SetTrigger("on");
					}
					
				}
				else
				{
					clear_icon_data._clearIcon.gameObject.SetActive(false);
					clear_icon_data._notClearIcon.gameObject.SetActive(true);
				}
			}
		}
		
		private void create_cell()
		{
			// マスのインスタンス生成
			var obj = SingletonBase<Framework.UiManager>.Instance.Instantiate(_eventCellPrefab, UiManager.TAG_DEFAULT, _eventTheaterWeekCellPos);

			// マスの情報をセット
			EventTheatherWeekCell cell = obj.GetComponent<EventTheatherWeekCell>();
			cell.ev_data = _eventData;

			// The prize type is cast to the enum so the clear bonus sprite name can be looked up
			// together with the prize id.
			_clearBonusIcon.spriteName = HomeStatics.PrizeNameToSpriteName((Network.GameDef.ePRIZE_TYPE)_clearData.prize_type, _clearData.prize_id);
			_clearBonusAmount.text = _clearData.prize_num.ToString();
		}

		private void set_msg()
		{
			if(_clearData.level >= EVENT_RANKING_MAX_NUM)
			{
				// クリア報酬のシーズン3がクリアされている場合
				_msgLabel.text = Localization.Get("RESULT_DAILY_NO_MISSION_LEFT");
			}
			else
			{
				_msgLabel.text = Localization.Get("RESULT_DAILY_HAVE_NEXT_MISSION");
			}
		}

		IEnumerator co_Prepare()
		{
			// Polls once per frame and sets selfPrepared only when HomeManager is initialized and
			// has no command running.
			while (!HomeManager.isInitialized || SingletonBase<HomeManager>.Instance.isCommandExecuting)
			{
				yield return null;
			}
			
			selfPrepared = true;
		}
	}
}
