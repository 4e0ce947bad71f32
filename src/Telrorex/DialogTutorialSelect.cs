/*
 * Pages through puzzle tutorial pages in a dialog. It takes one page prefab at a time from the
 * pool under a root and plays its movie. The current index is kept in PuzzleTutorialManager, not
 * in this class. Callers set isFirstPlay and showClearStamp before preparation. When
 * showClearStamp is set, the buttons are locked, the first page shown moves forward one page by
 * itself after 1.5 seconds, and the buttons are re-enabled afterwards. Challenge pages show either
 * a cleared mark, animated once the dialog has opened, or the prize for clearing. Confirming
 * passes the shown page's tutorial flag type on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

using Telrorex.Network;

using Telrorex.sound;

namespace Telrorex
{
	public class DialogTutorialSelect : UiDialog
	{
		[Header("- DialogTutorialSelect")]

		public Transform	m_pageRoot;
		public UILabel m_pageLabel;

		[Space(8)]
		public GameObject	m_objButtonPrev;
		public UIButton		m_uiButtonPrev;

		[Space(8)]
		public GameObject	m_objButtonNext;
		public UIButton		m_uiButtonNext;

		[Space(8)]
		public GameObject	m_objChallenge;
		public GameObject	m_objBeSureToPlay;

		[Space(8)]
		public GameObject	m_objButtonBack;
		public UIButton		m_uiButtonBack;

		[Space(8)]
		public GameObject	m_objClearMark;
		public Animator		m_animClearMark;

		[Space(8)]
		public GameObject	m_prizeObjRoot;

		[Space(8)]
		public GameObject	m_prizeObjCoin;
		public UISprite		m_prizeSpriteCoin;
		public UILabel		m_prizeLabelCoinNumber;

		[Space(8)]
		public GameObject	m_prizeObjTicket;
		public UISprite		m_prizeSpriteTicket;
		public UILabel		m_prizeLabelTicketName;

		[Space(8)]
		public GameObject[]	m_pageObjArray;

		/// <summary>
		/// When set, hides the back button and lets first-play-only challenge pages show the clear
		/// or prize area together with the must-play notice.
		/// </summary>
		private bool m_isFirstPlay;
		/// <summary>
		/// Consumed by the first set_clear_mark call that finds its flag cleared, so the stamp
		/// animation plays at most once per dialog.
		/// </summary>
		private bool m_showClearStamp;
	
		/// <summary>
		/// Copied from showClearStamp at preparation and cleared by the next change_page, which
		/// then runs the timed advance instead of re-enabling the buttons.
		/// </summary>
		private bool m_autoPageEjection = false;

		private GameObject	m_currentPageObj;
		private UiTutorialPage m_uiTutorialPage;

		private Coroutine m_coroutineStampClearMark;

		public bool isFirstPlay	
		{
			set { m_isFirstPlay = value; }
		}

		public bool showClearStamp
		{
			set { m_showClearStamp = value; }
		}

		protected override void onStartPreparing ()
		{
			if( PuzzleTutorialManager.Exists )
			{
				m_autoPageEjection = m_showClearStamp;
				if( m_autoPageEjection )
				{
					RepeatGuard();
				}

				change_page(PuzzleTutorialManager.currentPageIndex);
			}

			selfPrepared = true;
		}

		/// <summary>
		/// Turns off the colliders of the prev, next and back buttons; routine_button_enable turns
		/// them back on, but only for the buttons that are active.
		/// </summary>
		public void RepeatGuard()
		{
			m_uiButtonPrev.GetComponent<Collider>().enabled = false;
			m_uiButtonNext.GetComponent<Collider>().enabled = false;
			m_uiButtonBack.GetComponent<Collider>().enabled = false;
		}

		public void OnClickNext()
		{
			this.PlaySE(UiConfig.eSE.Select);

			change_next_page();
		}

		public void OnClickPrev()
		{
			this.PlaySE(UiConfig.eSE.Select);

			change_prev_page();
		}

		/// <summary>
		/// Writes the shown page's flag type to PuzzleTutorialManager before the base confirm runs.
		/// </summary>
		public override void OnSelectYes ()
		{
			if (PuzzleTutorialManager.Exists
				&& m_uiTutorialPage != null )
			{
				PuzzleTutorialManager.tutorialFlagType
					= m_uiTutorialPage.m_tutorialFlagType;
			}		

			base.OnSelectYes ();
		}

		public override void OnSelectNo ()
		{
			base.OnSelectNo ();
		}

		private void change_next_page()
		{
			if( PuzzleTutorialManager.Exists == false ) { return; }

			int curIdx = PuzzleTutorialManager.currentPageIndex;

			// Clamps at the last page: with 5 pages at index 4, Min(5, 4) is 4, which equals the
			// current index, so nothing changes.
			int nxtIdx = Mathf.Min(curIdx + 1, m_pageObjArray.Length - 1);
			if( curIdx != nxtIdx )
			{
				change_page(nxtIdx);
			}
		}

		private void change_prev_page()
		{
			if( PuzzleTutorialManager.Exists == false ) { return; }

			int curIdx = PuzzleTutorialManager.currentPageIndex;

			// Clamps at page 0, so Prev on the first page does nothing.
			int nxtIdx = Mathf.Max(curIdx - 1, 0);
			if( curIdx != nxtIdx )
			{
				change_page(nxtIdx);
			}
		}

		/// <summary>
		/// Destroys the previous instance and stops its movie before popping the new prefab. It
		/// then writes the index back to PuzzleTutorialManager, where change_next_page and
		/// change_prev_page read it.
		/// </summary>
		private void change_page(int in_idx)
		{
			//１つ前の奴を削除しておく
			if (m_currentPageObj != null) {
				GameObject.Destroy (m_currentPageObj);
				m_currentPageObj = null;
			}

			if (m_uiTutorialPage != null) {
				m_uiTutorialPage.MovieStop();
				m_uiTutorialPage = null;
			}

			// Resets the pooled instance to the root's origin at unit scale.
			m_currentPageObj = PoolManager.PopInstance (m_pageObjArray [in_idx], m_pageRoot, PoolManager.ePOOL_TYPE.OBJECT);
			m_currentPageObj.transform.localPosition = Vector3.zero;
			m_currentPageObj.transform.localScale = Vector3.one;

			m_uiTutorialPage = m_currentPageObj.GetComponent<UiTutorialPage>();
			m_uiTutorialPage.MoviePlay();

			PuzzleTutorialManager.currentPageIndex = in_idx;

			// The label is 1-based: index 0 of 5 pages reads 1/5.
			m_pageLabel.text = string.Format("{0}/{1}", in_idx + 1, m_pageObjArray.Length);
			// Prev appears from the second page on, and Next up to the second-to-last page.
			m_objButtonPrev.SetActive(in_idx > 0);
			m_objButtonNext.SetActive(in_idx < (m_pageObjArray.Length - 1));

			m_objButtonBack.SetActive(!m_isFirstPlay);

			if( m_objButtonPrev.activeSelf )
			{
				m_uiButtonPrev.SetState(UIButtonColor.State.Normal, true);
			}

			if( m_objButtonNext.activeSelf )
			{
				m_uiButtonNext.SetState(UIButtonColor.State.Normal, true);
			}

			// Challenge pages always show the clear or prize area. First-play-only challenges show
			// it, along with the must-play notice, only when isFirstPlay is set; all other pages
			// hide both.
			if( m_uiTutorialPage.m_isChallenge )
			{
				set_clear_mark (m_uiTutorialPage.m_tutorialFlagType);
				m_objBeSureToPlay.SetActive( false );
			}
			else
			{
				if( m_uiTutorialPage.m_isChallengeFirstOnly && m_isFirstPlay )
				{
					set_clear_mark (m_uiTutorialPage.m_tutorialFlagType);
					m_objBeSureToPlay.SetActive( true );
				}
				else
				{
					m_prizeObjRoot.SetActive(false);
					m_objClearMark.SetActive(false);
					m_objChallenge.SetActive(false);
					m_objBeSureToPlay.SetActive( false );
				}
			}

			// Only the first page shown after preparation can start the auto advance, because the
			// flag is cleared here.
			if( m_autoPageEjection )
			{
				m_autoPageEjection = false;
				StartCoroutine(routine_auto_page_ejection());
			}
			else
			{
				StartCoroutine(routine_button_enable());
			}
		}

		private IEnumerator routine_auto_page_ejection()
		{
			m_autoPageEjection = false;
			yield return new WaitForSeconds(1.5f);
			// If the last page has been reached, or the manager is gone, the buttons are
			// re-enabled instead of advancing.
			if( PuzzleTutorialManager.Exists && PuzzleTutorialManager.currentPageIndex < m_pageObjArray.Length - 1 )
			{
				change_next_page();
			}
			else
			{
				StartCoroutine(routine_button_enable());
			}
		}


		/// <summary>
		/// Only buttons that change_page left active become clickable again, after a 0.1 second
		/// delay.
		/// </summary>
		private IEnumerator routine_button_enable()
		{
			yield return new WaitForSeconds(0.1f);

			if( m_objButtonPrev.activeSelf )
			{
				m_uiButtonPrev.GetComponent<Collider>().enabled = true;
			}
			if( m_objButtonNext.activeSelf )
			{
				m_uiButtonNext.GetComponent<Collider>().enabled = true;
			}
			if( m_objButtonBack.activeSelf )
			{
				m_uiButtonBack.GetComponent<Collider>().enabled = true;
			}
		}

		/// <summary>
		/// First stops any pending stamp coroutine, so two cannot run together. For a cleared flag
		/// it hides the prize and shows the mark, animated if showClearStamp is set and in the
		/// resting state otherwise. For an uncleared flag it shows the prize: as a coin with a
		/// count when prize_num is 2 or more, as a named ticket otherwise, and neither when no
		/// prize is registered for the flag.
		/// </summary>
		private void set_clear_mark( GameDef.eTUTORIAL_FLAG_TYPE in_tutorialFlagType )
		{
			if (m_coroutineStampClearMark != null) {
				StopCoroutine(m_coroutineStampClearMark);
				m_coroutineStampClearMark = null;
			}

			if (PorthosComm.networkData.CheckTutorialFlag (in_tutorialFlagType)) {
				m_prizeObjRoot.SetActive(false);
				if( m_showClearStamp )
				{
					m_showClearStamp = false;
					m_objClearMark.SetActive(false);
					m_coroutineStampClearMark = StartCoroutine(routine_stamp_clear_mark());
				}
				else
				{
					m_objClearMark.SetActive(true);
					m_animClearMark.SetTrigger("stay");
				}
			} else {
				m_prizeObjRoot.SetActive(true);
				m_prizeObjCoin.SetActive(false);
				m_prizeObjTicket.SetActive(false);

				PrizeData prizeData;
				if (PorthosComm.networkData.tutorialData.m_prizeDataDict.TryGetValue (in_tutorialFlagType, out prizeData)) {
					if (prizeData.prize_num >= 2) {
						// 2個以上
						m_prizeSpriteCoin.spriteName = HomeStatics.PrizeDataToSpriteName (prizeData); 
						m_prizeLabelCoinNumber.text = string.Format (LocalizationManager.Get ("TUTORIAL_PUZZLE_DLG_PRIZE_NUM_FORMAT"), prizeData.prize_num);
						m_prizeObjCoin.SetActive (true);
					} else {
						// 1個だけならチケット扱い
						m_prizeSpriteTicket.spriteName = HomeStatics.PrizeDataToSpriteName (prizeData); 
						m_prizeLabelTicketName.text = HomeStatics.PrizeDataToPrizeName (prizeData);
						m_prizeObjTicket.SetActive (true);
					} 
				}
				m_objClearMark.SetActive(false);
			}
			m_objChallenge.SetActive(true);
		}

		/// <summary>
		/// Holds the stamp until the dialog reports Opened, then plays the in animation and the
		/// clear sound.
		/// </summary>
		private IEnumerator routine_stamp_clear_mark()
		{
			while( Opened == false ) { yield return null;	}

			m_objClearMark.SetActive(true);
			m_animClearMark.SetTrigger("in");

			CriSeManager<eSE_ID>.Play( eSE_ID.puzzle_tutorial_clear );
		}
	}
}
