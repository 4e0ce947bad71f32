/*
 * Runs the item selection screen shown before a puzzle game. Outside events, wake checks the
 * home-item tutorial flag and resets the item history on a first visit. Preparation sends a
 * pre-game-start request, and its callback fills the items, coins and remembered toggles. The
 * callback also records two hiroba flags and picks the mission, invitation or party panel from the
 * hiroba rule category. UiStart then acts on those flags with a dialog that pops the screen, or
 * the tutorial, and sets a ready banner when a hiroba id is set.
 */
using UnityEngine;
using System.Collections;
using Telrorex.Network;
using System;
using Framework;

namespace Telrorex{

	/// <summary>
	/// アイテム選択画面
	/// </summary>
	public class HomeSelectItem : HomeSelectItemBase {

        [SerializeField]
        [Header("- DailyMissionCell")]
        private GameObject m_orderCellPrefab = null;
        [SerializeField]
        private Transform m_orderCellPos = null;
        [SerializeField]
        private GameObject m_missionFinishObj = null;
        [SerializeField]
        private UILabel m_missionTitleLabel = null;
        [SerializeField]
        [Header("- Party")]
        private GameObject m_partyTextObj = null;
        [SerializeField]
        private UILabel m_partyTextLabel = null;
        [Header("- Invitation")]
        [SerializeField]
        private GameObject m_invitationTextObj = null;
        [SerializeField]
        private UILabel m_invitationTextLabel = null;
        [SerializeField]
        private UILabel m_invitationTextTarget = null;
        [SerializeField]
        private UILabel m_invitationTextScore = null;

        /// <summary>
        /// Set from the pre-game response and read in UiStart, so they hold only once preparation
        /// has finished.
        /// </summary>
        private bool m_hiroba_onechance_played = false;
        private bool m_hiroba_cant_play = false;
        /// <summary>
        /// True only outside events when the home-item tutorial flag is not yet set.
        /// </summary>
        private bool m_is_firstExecute = false;
        
		//------------------------------------------------------------------------------------------

		//-------------------------------------------
		/*
		 * ウィンドウ共通実装＆成功時にデータセット
		 */
		protected override void UiAwake()
		{
			base.UiAwake();
            if (HomeManager.eventType == Telrorex.Network.GameDef.eEVENT_TYPE.NONE)
            {
                this.m_is_firstExecute = !PorthosComm.networkData.CheckTutorialFlag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.HOME_ITEM);
                // The item history is reset only on this first visit.
                if (this.m_is_firstExecute) this.resetHistory();
            }
		}

		protected override void onStartPreparing()
		{
            base.StartCoroutine(co_Prepare());
		}

        //-------------------------------------------
        protected override void UiStart()
        {
            this.SetEnableButtonAll(true);

            // Both hiroba dialogs can start. Each one pops the screen when closed.
            if (this.m_hiroba_onechance_played)
            {
                base.StartCoroutine(this.hiroba_onechance_played());
            }

            // The tutorial is skipped when the cannot-play dialog is shown, but not when only the
            // one-chance dialog is shown.
            if (this.m_hiroba_cant_play)
            {
                base.StartCoroutine(this.hiroba_cant_play());
            }
            else if (this.m_is_firstExecute)
            {
                base.StartCoroutine(this.tutorial());
            }

            if (HomeStatics.Instance.hirobaID != 0)
            {
                UiHomeInfoManager.Overwrite("INFO_PUZZLE_READY_HIROBA");
            }
        }

        private void set_mission_cell(HomeMissionTop.eMissionType in_type, MissionData[] missionDataList)
        {
            // Only the first mission in the list gets a cell. An empty list shows the finish
            // object instead.
            if (missionDataList.Length > 0)
            {
                // UiManager経由にしないと動的ロードの対象にならない
                this.m_missionFinishObj.SetActive(false);
                var missionCell = SingletonBase<Framework.UiManager>.Instance.Instantiate(this.m_orderCellPrefab, UiManager.TAG_DEFAULT, this.m_orderCellPos);
                HomeOrderCell item = missionCell.GetComponent<HomeOrderCell>();
                item.SetMissionData(in_type, missionDataList[0]);
            }
            else
            {
                this.m_missionFinishObj.SetActive(true);
            }
        }

        //---------------------------------------------

        //--- process
        private IEnumerator co_Prepare()
        {
            // ゲーム開始前リクエスト
            SimServerComm comm = this.gameObject.AddComponent<SimServerComm>();

            int eventId = 0;
            System.Int64 hirobaID = HomeStatics.Instance.hirobaID;
            // eventId stays 0 unless four things hold: there is no hiroba id, play mode is Event,
            // the current event's type matches HomeManager's, and the event is not complete. A
            // value of 0 sends no event.
            if (hirobaID <= 0 && HomeManager.playMode == Home.ePlayMode.Event && PorthosComm.Event.eventType == HomeManager.eventType && !PorthosComm.Event.isComplete) eventId = PorthosComm.Event.eventId;
            comm.RequestComm( GamePreGameStartRequest.Create( eventId, hirobaID ),
			    ( success, response )=>
                {
                    if( success == true )
                    {
                        var myRes = response as GamePreGameStartResponse;
                        if( myRes != null )
                        {
                            // 広場イベントは特別にチェックする
                            this.m_hiroba_onechance_played = (myRes.hiroba_onechance_played == 1);
                            this.m_hiroba_cant_play = (myRes.hiroba_invitation_played == 1);

                            // パズルアイテム情報の作成
						    fill( myRes.puzzle_item_list );

						    set_coin_amount();

						    toggle_item_with_history();

                            HirobaStatus status = myRes.hiroba_status;
                            // The rule category picks one of three panels: PLATFORM shows a
                            // mission cell, INVITATION shows target text, and any other value
                            // shows party text.
                            Telrorex.Network.GameDef.ePARTY_HIROBA_CATEGORY category = (Telrorex.Network.GameDef.ePARTY_HIROBA_CATEGORY)status.rule_category;
                            string missionTitleKey = null;    // ミッションのタイトルを決め打ちする場合のキー
                            string missionTitle = null;   // ミッションのタイトルをサーバーから返す場合に設定
                            if (category == Telrorex.Network.GameDef.ePARTY_HIROBA_CATEGORY.PLATFORM)
                            {
                                HomeMissionTop.eMissionType missionType = HomeMissionTop.eMissionType.Daily;
                                MissionData[] missionList = null;
                                // In event mode with limited missions, those are shown under the
                                // server's event name or a fixed key. Otherwise daily missions are
                                // shown.
                                if (HomeManager.playMode == Home.ePlayMode.Event && myRes.limited_mission_list.Length > 0)
                                {
                                    missionList = myRes.limited_mission_list;
                                    if (myRes.event_name != null) missionTitle = myRes.event_name;
                                    else missionTitleKey = "SELECT_ITEM_EVENT_MISSION_TITLE";
                                    missionType = HomeMissionTop.eMissionType.Limited;
                                }
                                else
                                {
                                    missionList = myRes.daily_mission_list;
                                    missionTitleKey = "MISSION_DAILY";
                                }
                                this.set_mission_cell(missionType, missionList);
                                this.m_partyTextObj.SetActive(false);
                                this.m_invitationTextObj.SetActive(false);
                            }
                            else if (category == Telrorex.Network.GameDef.ePARTY_HIROBA_CATEGORY.INVITATION)
                            {
                                this.m_missionFinishObj.SetActive(false);
                                this.m_partyTextObj.SetActive(false);
                                this.m_invitationTextObj.SetActive(true);
                                this.m_invitationTextLabel.text = status.text;
                                this.m_invitationTextTarget.text = LocalizationManager.Get("SELECT_ITEM_INVITATION_TARGET");
                                this.m_invitationTextScore.text = status.target_score.ToString("#,0");
                                missionTitleKey = "SELECT_ITEM_INVITATION_TITLE";
                            }
                            else
                            {
                                this.m_missionFinishObj.SetActive(false);
                                this.m_partyTextObj.SetActive(true);
                                this.m_invitationTextObj.SetActive(false);
                                string textResult = status.text;
                                if (category == Telrorex.Network.GameDef.ePARTY_HIROBA_CATEGORY.RAID)
                                {
                                    // For RAID only, "{0}" in the server text becomes the grouped
                                    // target score, so 1500000 reads "1,500,000".
                                    textResult = textResult.Replace("{0}", status.target_score.ToString("#,0"));
                                }
                                this.m_partyTextLabel.text = textResult;
                                missionTitleKey = "SELECT_ITEM_PARTY_TITLE";
                            }

                            // A title sent by the server takes precedence over the localized key.
                            this.m_missionTitleLabel.text = (missionTitle != null) ? missionTitle : Localization.Get(missionTitleKey);
                        }
                    }
                }
            );

            // 送受信が終わるまで回す
            while( comm.isCommunicating == true )
            {
                yield return null;
            }

            Destroy( comm );

            // 準備完了
            if( eventId > 0 ) HomeCommon.Event.OpenFirstHelpWindow();
            selfPrepared = true;
        }

        private IEnumerator tutorial()
        {
            // Buttons stay disabled during the wait and the balloon sequence, and are re-enabled
            // before the flag is sent.
            this.SetEnableButtonAll(false);
            // 表示直後にチュートリアルを出すとタイミングが合わないため、ここでウェイトを挟む
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UiDialogFactory.OpenTutorialHooBalloon(DialogTutorialHooBalloon.ePosition.Low, true, false, new string[] { "TUTORIAL_HOME_ITEMCHOICE_1_1", "TUTORIAL_HOME_ITEMCHOICE_1_2", "TUTORIAL_HOME_ITEMCHOICE_1_3", "TUTORIAL_HOME_ITEMCHOICE_1_4" }).WaitForResponse());

            this.SetEnableButtonAll(true);
            // Sends the HOME_ITEM tutorial flag to the server after the balloons are closed.
            PorthosComm.SendTutorialFlag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.HOME_ITEM, false);
        }

        private IEnumerator hiroba_onechance_played()
        {
            UiDialogHandle handle = UiDialogFactory.OpenConfirmation("DIALOG_INFORMATION", "SELECT_ITEM_HIROBA_ONECHANCE_PLAYED");
            yield return StartCoroutine(handle.WaitForResponse());
            // After the player closes the notice, the selection screen is popped.
            HomeManager.PopUiReq();
        }

        private IEnumerator hiroba_cant_play()
        {
            UiDialogHandle handle = UiDialogFactory.OpenConfirmation("DIALOG_INFORMATION", "SELECT_ITEM_HIROBA_CANNOT_PLAY");
            yield return StartCoroutine(handle.WaitForResponse());
            HomeManager.PopUiReq();
        }
	}
}// namespace Telrorex
