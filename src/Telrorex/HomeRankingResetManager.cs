/*
 * Singleton that runs the ranking reset sequence once, after HomeManager is initialized and idle.
 * It shows a rank bonus window when the weekly or cast ranking reset, a score bonus window on a
 * weekly high score, and the cast ranking info window when that info exists. Each window is pushed
 * as an overlay, found by its clone name, and waited on until it is destroyed. The screen fade is
 * lifted once, for the first window shown. At the end the UI is popped, and destroying the
 * singleton clears HomeManager's child-busy state.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Framework;

namespace Telrorex
{
	public class HomeRankingResetManager : SingletonBase<HomeRankingResetManager>
	{
		public GameObject m_rankBonusPrefab;
		public GameObject m_scoreBonusPrefab;
		public GameObject m_rivalRankingPrefab;
		public GameObject m_castRankingPrefab;

		// Use this for initialization
		protected override void OnSingletonAwake()
		{
		}

		protected override void OnSingletonDestroy()
		{
			SingletonBase<HomeManager>.Instance.ClearChildBusy();
		}

		private bool m_initialized = false;

		/// <summary>
		/// Polled in Update so the sequence starts on the first frame HomeManager is ready;
		/// m_initialized prevents a second start.
		/// </summary>
		void Update()
		{
			// ちょいごり押しなのでアップデートで消す
			if (!m_initialized && HomeManager.isInitialized && !SingletonBase<HomeManager>.Instance.isCommandExecuting)
			{
				StartCoroutine(ranking_reset_sequence());
				m_initialized = true;
			}
		}

		private IEnumerator ranking_reset_sequence()
		{
			bool fade_ok = false;

			// ランキング報酬
			if (PorthosComm.networkData.isWeeklyRankReset || PorthosComm.networkData.isCastRankReset)
			{
				HomeManager.PushUiReq(m_rankBonusPrefab, Telrorex.Home.ePushUiAction.Overlay);
				GameObject obj = null;
				// The window is looked up by Unity's clone name, so the instantiated object must
				// keep the default "(Clone)" suffix.
				while (obj == null)
				{
					obj = GameObject.Find("HomeRankingResetRankBonus(Clone)");
					yield return null;
				}

				//ウィンドウオープンを待ちフェードで紛れさせる
				HomeRankingResetRankBonus rank = obj.GetComponent<HomeRankingResetRankBonus>();
				// The fade is lifted only after the window is open, so the window's opening stays
				// hidden behind the fade.
				while (!rank.Opened)
					yield return null;
				Fade.Start(Color.clear);
				fade_ok = true;

				// ランキング一覧のクリアとかしてると終わるまで時間がかかる
				while (obj != null)
				{
					// A destroyed GameObject compares equal to null in Unity, so this loop ends
					// once the window has been closed and destroyed.
					yield return new WaitForEndOfFrame();
				}
			}

			// スコア報酬
			if (PorthosComm.networkData.isWeeklyRankHighScore)
			{
				HomeManager.PushUiReq(m_scoreBonusPrefab, Telrorex.Home.ePushUiAction.Overlay);
				GameObject obj = null;
				while (obj == null)
				{
					obj = GameObject.Find("HomeRankingResetScoreBonus(Clone)");
					yield return null;
				}

				// Lifts the fade only if the rank bonus step did not already do so.
				if (!fade_ok)
				{
					//ウィンドウオープンを待ちフェードで紛れさせる
					HomeRankingResetScoreBonus rank = obj.GetComponent<HomeRankingResetScoreBonus>();
					while (!rank.Opened)
					{
						yield return null;
					}

					Fade.Start(Color.clear);
					fade_ok = true;
				}

				// ランキング一覧のクリアとかしてると終わるまで時間がかかる
				while (obj != null)
				{
					yield return new WaitForEndOfFrame();
				}
			}

			// キャストランキング結果
			if (PorthosComm.networkData.castRankingInfo != null)
			{
				HomeManager.PushUiReq(m_castRankingPrefab, Telrorex.Home.ePushUiAction.Overlay);
				GameObject obj = null;
				while (obj == null)
				{
					obj = GameObject.Find("HomeCastRankingCastInfo(Clone)");
					yield return null;
				}

				// Here the fade is lifted without waiting for the window to report Opened.
				if (!fade_ok)
				{
					Fade.Start(Color.clear);
					fade_ok = true;
				}

				// ランキング一覧のクリアとかしてると終わるまで時間がかかる
				while (obj != null)
				{
					yield return new WaitForEndOfFrame();
				}

			}

			// ID選択が終わるまでHomeManager自体は駆動済みのはずなので大丈夫だと思う
			HomeManager.PopUiReq();
		}
	}
}
