/*
 * Browses mission posters one at a time and lets the player switch the active one. UiAwake takes
 * the poster list from whichever of HomeMissionTop, HomeResultManager or HomeFirstInformation has
 * an instance, starting at the first active poster. The HomeResultManager case turns on result
 * mode, which hides the how-to and return buttons and shows the present object. initialize_poster
 * loads the current poster's asset bundle, swaps in its cover and fills the story, prize and
 * challenge panels; the prev and next handlers move the index and rerun it. Challenging and
 * first-time opening send server requests, replace the list from the response, and keep buttons
 * disabled while the request runs.
 */
using UnityEngine;
using Framework;
//using UnityEngineEx;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex
{
	public class HomeMakePosterSelect : UiWindow
	{
		/// <summary>
		/// The poster with this id is shown as No.0, gets no present-center note, is exempt from
		/// the first-mission lock, and opens the how-to page when viewed while still unopened.
		/// </summary>
		const int c_firstPosterId = 999;
		const int c_firstPosterDispId = 0;
		
		[SerializeField, Header("- text")]
		private UILabel m_labelStory = null;

		[SerializeField]
		private UILabel m_labelCast = null;

		[SerializeField]
		private UILabel m_labelOrder = null;

		[SerializeField]
		private UILabel m_labelPrize = null;


		[SerializeField, Header("- poster")]
		private Transform m_posterTrns = null;
		
		
		[SerializeField, Header("- button")]
		private GameObject m_buttonNextObj = null;

		[SerializeField]
		private GameObject m_buttonPrevObj = null;

		[SerializeField]
		private GameObject m_buttonHowtoObj = null;
		
		
		[SerializeField, Header("- text obj")]
		private GameObject m_storyObj = null;

		[SerializeField]
		private GameObject m_missionObj = null;

		[SerializeField]
		private GameObject m_tapObj = null;

		[SerializeField]
		private GameObject m_infoObj = null;

		[SerializeField]
		private GameObject m_completeObj = null;

		[SerializeField]
		private GameObject m_challengeObj = null;

		[SerializeField]
		private GameObject m_presentObj = null;
		
		
		[SerializeField, Header("- challenge panel")]
		private UILabel m_challengeLabel = null;

		[SerializeField]
		private UIButton m_challengeButton = null;

		[SerializeField]
		private UILabel m_difficultyLabel = null;
		
		
		[SerializeField, Header("- mission")]
		private UILabel m_missionMessage = null;

		[SerializeField]
		private UIProgressBar m_missionProgressBar = null;

		[SerializeField]
		private UILabel m_missionProgressCurrent = null;

		[SerializeField]
		private UILabel m_missionProgressBase = null;
		
		[SerializeField]
		private GameObject m_missionClearMark = null;

		[SerializeField]
		private UISprite m_missionBonusIcon = null;

		[SerializeField]
		private UISprite m_missionCountType = null;

		[SerializeField]
		private UILabel m_missionBonusCount = null;
	
	
		[SerializeField, Header("- complete")]
		private GameObject m_completeAnimeObj = null;

		[SerializeField]
		private Animator m_completeAnimeAnimator = null;


		private GameObject		m_coverObj = null;

		/// <summary>
		/// In result mode this is a new list filled from HomeResultManager, so Clear and AddRange
		/// here do not touch that manager's list.
		/// </summary>
		private List<PosterData>	m_posterDataList = null;
		private MissionData[]		m_currentPosterMissionList = null;
		private int[]				m_justCleardMissionIDList = null;

		private int				m_posterNum = 0;
		/// <summary>
		/// Index into m_posterDataList of the poster on screen; the prev and next handlers keep it
		/// within 0 to m_posterNum - 1.
		/// </summary>
		private int				m_currentNum = 0;
		/// <summary>
		/// True only when the list came from HomeResultManager.
		/// </summary>
		private bool			m_resultMode = false;


		/// <summary>
		/// Indexed by PosterData.difficulty, so difficulty must be 0 to 3.
		/// </summary>
		public readonly string[] c_difficulty_loc_text = new string[]
		{
			"MISSION_POSTER_DIFFICULTY_EASY",
			"MISSION_POSTER_DIFFICULTY_NORMAL",
			"MISSION_POSTER_DIFFICULTY_HARD",
			"MISSION_POSTER_DIFFICULTY_VERY_HARD"
		};

		//-------------------------------------------------------------------------------------------------------------
		protected override void UiAwake()
		{
			if ( HomeMissionTop.Instance != null )
			{
				m_posterDataList = HomeMissionTop.Instance.PosterDataList;
			}
			else if ( HomeResultManager.Instance != null )
			{
				m_posterDataList = new List<PosterData>();
				m_posterDataList.AddRange(HomeResultManager.Instance.activePosterDataList);
				m_resultMode = true;
			}
			else if ( HomeFirstInformation.Instance != null )
			{
				m_posterDataList = HomeFirstInformation.Instance.PosterDataList;
			}
			else
			{
				m_posterDataList = new List<PosterData>();
			}

			m_posterNum = m_posterDataList.Count;
			
			// Starts on the first poster with is_active == 1, or on the first poster when none is
			// active. co_prepare reads the poster at this index, so the list needs at least one
			// entry.
			m_currentNum = m_posterDataList.FindIndex((PosterData d) => {return (d.is_active == 1);});
			if ( m_currentNum < 0 ) m_currentNum = 0;
			
			base.UiAwake();
		}


		protected override void onStartPreparing()
		{
			StartCoroutine(co_prepare());
		}

		//-------------------------------------------------------------------------------------------------------------
		protected override void UiUpdate()
		{
			base.UiUpdate();
		}

		//-------------------------------------------------------------------------------------------------------------
		protected override void UiOnDestroy()
		{
			// Unloads the poster asset bundles loaded while the window was open.
			CommonContainer.Mission.Poster.AssetBundleUnload();
		}

		//-------------------------------------------------------------------------------------------------------------
		public void OnPushNext()
		{
			// Clamped to the last poster; at the end the index is unchanged and nothing reloads.
			// Example: with 3 posters and m_currentNum 2, min(3, 2) is 2.
			int NextNum = Mathf.Min((m_currentNum + 1), m_posterNum - 1);
			if ( NextNum != m_currentNum )
			{
				m_currentNum = NextNum;
				StartCoroutine(initialize_poster());
			}
			check_move_button();
		}
		
		public void OnPushPrev()
		{
			// Clamped to 0 in the same way.
			int NextNum = Mathf.Max((m_currentNum - 1), 0);
			if ( NextNum != m_currentNum )
			{
				m_currentNum = NextNum;
				StartCoroutine(initialize_poster());
			}
			check_move_button();
		}

		//-------------------------------------------------------------------------------------------------------------
		public void OnPushChallenge()
		{
			StartCoroutine(co_select_poster());
		}


		//-------------------------------------------------------------------------------------------------------------
		public void SelectMissionPanel(int in_mission_id)
		{
			m_storyObj.SetActive(false);
			m_tapObj.SetActive(false);
			m_missionObj.SetActive(true);

			// Copied into a List to use Find; if no mission has in_mission_id, d is null and the
			// next line throws.
			List<Network.MissionData> l = new List<Network.MissionData>();
			l.AddRange(m_posterDataList[m_currentNum].poster_mission_list);

			Network.MissionData d = l.Find((Network.MissionData data) => { return (data.id == in_mission_id); });
			m_missionMessage.text = string.Format("（{0}）{1}", in_mission_id, d.message);
			// Fraction of the goal: value 3 and clear_value 5 give 0.6. This is float division, so
			// a clear_value of 0 gives infinity or NaN instead of throwing.
			m_missionProgressBar.value = (float)d.value / (float)d.clear_value;
			m_missionProgressCurrent.text = d.value.ToString() + " / ";
			m_missionProgressBase.text = d.clear_value.ToString();

			// Hidden here; SetClearMark or SetClearMarkImm shows it.
			m_missionClearMark.SetActive(false);

			m_missionBonusIcon.spriteName = HomeStatics.PrizeNameToSpriteName((Network.GameDef.ePRIZE_TYPE)d.prize_type, d.prize_id);
			m_missionCountType.spriteName = HomeOrderCell.GetPlayCountTypeSpriteName(d.count_type, 0);
			m_missionBonusCount.text = "x" + d.prize_num.ToString();
		}

		//-------------------------------------------------------------------------------------------------------
		public void OpenComplete()
		{
			StartCoroutine(open_complete());
		}

		//-------------------------------------------------------------------------------------------------------------
		public void OnPushHowtoPlay()
		{
			UiWindowFactory.OpenWebView(LocalizationManager.Get("MISSION_POSTER_HOW_TO_PLAY"), PorthosComm.networkData.GetCommonURL("poster_mission_help"), "INFO_WINDOW_RETURN", false, null, UiManager.ePanel.Middle);
		}
		
		
		//-------------------------------------------------------------------------------------------------------------
		public void SetClearMark()
		{
			m_missionClearMark.SetActive(true);
			// Shows the clear mark through its "in" animation trigger.
			m_missionClearMark.GetComponentInChildren<Animator>().SetTrigger("in");
		}

		//-------------------------------------------------------------------------------------------------------------
		public void SetClearMarkImm()
		{
			m_missionClearMark.SetActive(true);
			// Shows the clear mark already in its "clear_mark_stay" state, skipping the entry
			// animation.
			m_missionClearMark.GetComponentInChildren<Animator>().Play("clear_mark_stay");
		}
		
		
		//-------------------------------------------------------------------------------------------------------------
		IEnumerator co_prepare()
		{
			// The poster must be loaded before the buttons are updated and the window reports
			// itself prepared.
			yield return StartCoroutine(initialize_poster());
			check_move_button();

			if ( m_resultMode == false )
			{
				// Outside result mode, the first poster still unopened opens the how-to page
				// automatically.
				if ( (m_posterDataList[m_currentNum].id == c_firstPosterId) && (m_posterDataList[m_currentNum].is_open == 0) )
				{
					OnPushHowtoPlay();
				}
			}

			selfPrepared = true;
		}
		
		//-------------------------------------------------------------------------------------------------------------
		IEnumerator load_resource()
		{
			CommonContainer.Mission.Poster.AssetBundleLoadReqAll();
			yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec(null, null));
		}

		//-------------------------------------------------------------------------------------------------------------
		IEnumerator initialize_poster()
		{
			PosterData poster_data = m_posterDataList[m_currentNum];

			// Loads only this poster's bundle and waits for it before instantiating its cover.
			CommonContainer.Mission.Poster.AssetBundleLoadReq(poster_data.id);
			yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec(null, null));

			// The old cover is destroyed first, so a cover made here is the only one it leaves
			// under m_posterTrns.
			if ( m_coverObj != null )
			{
				Destroy(m_coverObj);
				m_coverObj = null;
			}

			m_coverObj = UiManager.Instance.Instantiate(CommonContainer.Mission.Poster.coverFileName(poster_data.id), UiManager.TAG_DEFAULT, m_posterTrns);

			m_currentPosterMissionList = poster_data.poster_mission_list;
			m_justCleardMissionIDList = poster_data.clear_mission_id_list;

			PosterCover cover = m_coverObj.GetComponent<PosterCover>();

			// The cover receives the poster's missions and the ids of the missions just cleared.
			cover.Initialize(m_currentPosterMissionList, m_justCleardMissionIDList);

			m_completeAnimeObj.SetActive(false);

			// Id 999 shows "[No.0] ..."; id 5 shows "[No.5] ...".
			int disp_poster_id = (poster_data.id == c_firstPosterId) ? c_firstPosterDispId : poster_data.id;
			m_labelStory.text = string.Format("[No.{0}] {1}", disp_poster_id, poster_data.message);
			m_labelCast.text = poster_data.cast_name;

			m_labelPrize.text = HomeStatics.PrizeTypeToPrizeName((Network.GameDef.ePRIZE_TYPE)poster_data.comp_prize_type, poster_data.comp_prize_id);
			if ( disp_poster_id != c_firstPosterDispId )
			{
				m_labelPrize.text += "\n" + Localization.Get("MISSION_POSTER_PRESENT_CENTER");
			}

			m_storyObj.SetActive(true);
			m_missionObj.SetActive(false);

			// Cleared posters hide the tap hint and info. The complete object appears here only
			// outside result mode; in result mode it stays hidden until open_complete shows it.
			bool cleared = (poster_data.is_clear == 1);
			m_tapObj.SetActive(!cleared);
			m_infoObj.SetActive(!cleared);
			m_completeObj.SetActive(cleared && !m_resultMode);

			if ( cleared == false )
			{
				// The challenge panel appears only for uncleared posters that are not active.
				if ( poster_data.is_active == 0 )
				{
					m_challengeObj.SetActive(true);

					// Until the first-poster mission is cleared, every other poster shows a notice
					// and a disabled challenge button.
					if ( (poster_data.id != c_firstPosterId) && (PorthosComm.networkData.isFirstMissionClear(Constants.eFirstMission.Poster) == false) )
					{
						m_challengeLabel.text = Localization.Get("MISSION_POSTER_CHALLENGE_1ST_POSTER");
						m_challengeButton.isEnabled = false;
					}
					else
					{
						m_challengeLabel.text = Localization.Get("MISSION_POSTER_CHALLENGE_THIS");
						m_challengeButton.isEnabled = true;
						// is_active_once picks the first-time or the try-again wording.
						string challenge_text = (poster_data.is_active_once == 0) ?
							"MISSION_POSTER_CHALLENGE_BUTTON" :		// "このポスター賞にチャレンジする"
							"MISSION_POSTER_CHALLENGE_AGAIN_BUTTON";
						UILabel label = m_challengeButton.GetComponentInChildren<UILabel>();
						label.text = Localization.Get(challenge_text);
					}
					m_difficultyLabel.text = Localization.Get(c_difficulty_loc_text[poster_data.difficulty]);
				}
				else
				{
					m_challengeObj.SetActive(false);
				}
			}
			else
			{
				m_challengeObj.SetActive(false);
			}

			m_presentObj.SetActive(m_resultMode);

			m_buttonHowtoObj.SetActive(!m_resultMode);
			// Result mode hides the return button; open_complete sets it back to true.
			isReturnButtonEnabled = !m_resultMode;

			// Unopened posters are reported to the server. The coroutine is started without
			// waiting, so this method finishes first.
			if ( (m_resultMode == false) && (poster_data.is_open == 0) )
			{
				StartCoroutine(co_open_poster());
			}
		}

		//-------------------------------------------------------------------------------------------------------------
		private void check_move_button()
		{
			// Prev shows unless on the first poster, and next unless on the last; with one poster
			// both are hidden.
			bool active = (m_currentNum > 0);
			m_buttonPrevObj.SetActive(active);
			if ( active )
			{
				m_buttonPrevObj.GetComponentInChildren<UIButton>().isEnabled = true;
			}
			active = (m_currentNum < (m_posterNum - 1));
			m_buttonNextObj.SetActive(active);
			if ( active )
			{
				m_buttonNextObj.GetComponentInChildren<UIButton>().isEnabled = true;
			}
		}

		//-------------------------------------------------------------------------------------------------------------
		private IEnumerator co_select_poster()
		{
			// Nothing is sent unless the dialog returns Yes.
			UiDialogHandle handle = UiDialogFactory.OpenYesNo("MISSION_POSTER_DIALOG_CHANGE_TITLE", "MISSION_POSTER_DIALOG_CHANGE_MESSAGE", "DIALOG_NO", "DIALOG_YES", UiManager.ePanel.Middle, false);
			yield return StartCoroutine(handle.WaitForResponse());

			if ( handle.Result != UiDialogHandle.eResult.Yes )
			{
				yield break;
			}

			int poster_id = m_posterDataList[m_currentNum].id;

			SimServerComm Comm = GetComponent<SimServerComm>();

			Util.SetEnableButtons(gameObject, false, true);
			// On success the list is replaced by the server's poster_list and m_posterNum is
			// recounted; on failure the list is kept. m_currentNum is unchanged, so the same index
			// is redrawn from the new list.
			Comm.RequestComm(GamePosterSwitchRequest.Create(poster_id), delegate(bool success, ServerWebResponse response)
			{
				if(success)
				{
					GamePosterSwitchResponse resp = response as GamePosterSwitchResponse;
					if(resp != null)
					{
						m_posterDataList.Clear();
						m_posterDataList.AddRange(resp.poster_list);
					}
					m_posterNum = m_posterDataList.Count;
				}
				else
				{
				}
			});

			// Waits until the request has finished before redrawing.
			while ( Comm.isCommunicating )
			{
				yield return null;
			}

			yield return StartCoroutine(initialize_poster());

			Util.SetEnableButtons(gameObject, true);
		}

		//-------------------------------------------------------------------------------------------------------
		private IEnumerator open_complete()
		{
			PosterData poster_data = m_posterDataList[m_currentNum];
			// Only a cleared poster plays the complete sequence: a cracker effect, the complete
			// object, and the animation until layer 0 reaches 95 percent of its state, after which
			// the animation object is hidden.
			if ( poster_data.is_clear == 1 )
			{
				HomeContainer.CreateCracker(rootAnimatorController.transform, gameObject);

				m_completeObj.SetActive(true);
				m_completeAnimeObj.SetActive(true);
				while ( m_completeAnimeAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.95f )
				{
					yield return null;
				}
				m_completeAnimeObj.SetActive(false);
			}
			// Enabled whether or not the poster was cleared.
			isReturnButtonEnabled = true;
		}

		//-------------------------------------------------------------------------------------------------------
		private IEnumerator co_open_poster()
		{
			// Saved so that re-enabling all buttons at the end does not override the challenge
			// button state that initialize_poster chose.
			bool challenge_button = m_challengeButton.isEnabled;

			Util.SetEnableButtons(gameObject, false);

			int poster_id = m_posterDataList[m_currentNum].id;

			SimServerComm Comm = GetComponent<SimServerComm>();
			Comm.RequestComm(GamePosterOpenRequest.Create(poster_id), delegate(bool success, ServerWebResponse response)
			{
				if(success)
				{
					GamePosterOpenResponse resp_down = response as GamePosterOpenResponse;
					if(resp_down != null)
					{
						m_posterDataList.Clear();
						m_posterDataList.AddRange(resp_down.poster_list);
						// Besides replacing the poster list, the response is stored in shared
						// network data, and the mission top badge is refreshed when that screen
						// exists.
						PorthosComm.networkData.Set(resp_down);
						HomeMissionTop homeMissionTop = HomeMissionTop.Instance;
						if(homeMissionTop != null)
						{
							homeMissionTop.UpdatePosterBadge(HomeMissionTop.eMissionType.Poster);
						}
					}
				}
				else
				{
				}
			});

			while ( Comm.isCommunicating )
			{
				yield return null;
			}

			Util.SetEnableButtons(gameObject, true);
			m_challengeButton.isEnabled = challenge_button;
		}
	}
}
