/*
 * Shows the result window for a new high score, a player level-up or both, playing a result sound
 * when it starts. UiStart reads flags and values from HomeResultManager, fills the labels of each
 * section that applies and removes the other section from the grid. The notify button pushes an
 * invitation window, and a coroutine then hooks that window's send event so the button hides once
 * an invitation goes out.
 */
namespace Telrorex
{
	using UnityEngine;
	using System.Collections;
	using Framework;
	using Telrorex.sound;

	public class HomeHighScoreLevelUp : UiWindow
	{
		[Header("- HomeHighScoreLevelUp")]
		public GameObject m_highScoreRoot;
		public GameObject m_levelUpRoot;
		public UIGrid m_grid;
		public GameObject m_invitationPrefab;
		public GameObject m_notifyHighScoreBtnObj;
		public UIButton m_notifyHighScoreButton;

		// 하이스코어
		public UILabel m_highScoreLabel;

		// 레벨업
		public UILabel m_levelBeforeLabel;
		public UILabel m_levelAfterLabel;

		// 레벨업 or 하이스코어
		public bool m_isHighScore = false;
		public bool m_isLevelUp = false;

		protected override void UiAwake()
		{
			base.UiAwake();


			HomeContainer.CreateCracker(rootAnimatorController.transform, gameObject);
		}

		protected override void onStartPreparing()
		{
			// Nothing has to load before start, so the window marks itself prepared at once; the
			// result data is read later in UiStart.
			selfPrepared = true;
		}

		protected override void UiStart()
		{
			// 사운드 (레벨업or하이스코어창 뜨면)
			CriSeManager<Telrorex.sound.eSE_ID>.Play(Telrorex.sound.eSE_ID.result_highscore_lvup);

			// These stay 0, and both flags keep their current values, when
			// HomeResultManager.Instance is null.
			long tempHighScore = 0;
			int tempLevelBefore = 0;
			int tempLevelAfter = 0;

			// 데이터
			if (HomeResultManager.Instance != null)
			{
				m_isHighScore = HomeResultManager.Instance.isHighScore;
				m_isLevelUp = HomeResultManager.Instance.isPlayerLevelUp;

				if (m_isHighScore) {
					tempHighScore = HomeResultManager.Instance.scoreData.high_score;
				}

				if (m_isLevelUp) {
					tempLevelBefore = HomeResultManager.Instance.playerRank.before_rank;
					tempLevelAfter = HomeResultManager.Instance.playerRank.after_rank;
				}
			}

			// 하이스코어 또는 레벨업 하나라도 켜져 있는 경우,
			// 딱 한개면 고정
			// 2개가 다 켜지면 조금 위치 이동
			if ( m_isHighScore && m_isLevelUp )
			{
				// Both sections remain, so the grid is lifted by 60 units; with just one, that
				// section is moved to its local origin instead.
				Vector3 pos = m_grid.transform.localPosition;
				pos.y += 60.0f;
				m_grid.gameObject.transform.localPosition = pos;
			}

			if (m_isHighScore) {
				m_highScoreLabel.text =  tempHighScore.ToString("#,0");

				// 신기록에서 하트 버튼 끄기
				m_notifyHighScoreBtnObj.SetActive(false);

				if (!m_isLevelUp) {
					m_highScoreRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				}

			} else {
				// Unparenting and RemoveChild take the section out of the grid right away, because
				// Destroy only takes effect at the end of the frame.
				m_highScoreRoot.transform.parent = null;
				m_grid.RemoveChild(m_highScoreRoot.transform);
				Destroy(m_highScoreRoot);
			}

			if (m_isLevelUp) {
				m_levelBeforeLabel.text = string.Format("Lv.{0:#,0}", tempLevelBefore);
				m_levelAfterLabel.text = string.Format("Lv.{0:#,0}", tempLevelAfter);

				if (!m_isHighScore) {
					m_levelUpRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				}
			} else {
				m_levelUpRoot.transform.parent = null;
				m_grid.RemoveChild(m_levelUpRoot.transform);
				Destroy(m_levelUpRoot);
			}
		}

		// 유니티 Event Delegate로 셋팅함.
		public void OnPushNotifyHighScore() {
			HomeManager.PushUiReq(m_invitationPrefab, Home.ePushUiAction.Overlay);
			StartCoroutine(co_getWindowHandle());	// UiManager은 PushUiReq 직후 바로 싱크 생겨서 꼭 대기타야함.
		}

		private void callbackOnInvitationSend() {
			m_notifyHighScoreBtnObj.SetActive(false);
		}

		/// <summary>
		/// Waits a fixed half second and then looks up the HomeInvitation window; if it is not open
		/// by then, no handler is added and the button stays visible after a send.
		/// </summary>
		System.Collections.IEnumerator co_getWindowHandle() {
			yield return new WaitForSeconds(0.5f);
			var windowHandle = UiManager.GetWindowHandle<HomeInvitation>();
			if (windowHandle != null) {
				windowHandle.Instance.GetComponent<HomeInvitation>().onInvitationSent += callbackOnInvitationSend;
			}
		}
	}
}
