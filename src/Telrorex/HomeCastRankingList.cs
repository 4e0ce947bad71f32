/*
 * Cast ranking screen with Top100 and MyRanking tabs. Preparation sets the target character's icon
 * and description, then activates Top100. Each tab activation disables every tab button and
 * requests ranking data from the server. It then rebuilds the tab's grid of HomeCastRankingCell
 * rows, replaces the separate own-rank cell, and may scroll to the user's row. Finally it
 * re-enables every button except the active tab's. m_rankingDataArray and m_myRankingData are
 * written by the loader's callback and read by the activation coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Framework.Generic;
using Telrorex.Network;

namespace Telrorex
{
	/// <summary>
	/// キャストランキング画面
	/// </summary>
	public class HomeCastRankingList : UiWindow
	{
		#region インスペクタ公開項目
		// ----UI----

		[Header("- HomeCastRankingList")]
		// public properties
		public UILabel m_rankingLabel;
		public UILabel m_myRank;
		public UISprite m_castSprite;

		/// <summary>
		/// Arrow markers; routine_tab_activate keeps exactly one active, matching the selected tab.
		/// </summary>
		public GameObject m_arrowTop100;
		public GameObject m_arrowMyRanking;

		// セルプレハブ
		[Space(8)]
		public GameObject m_cellPrefab;

		// ランキング一覧タブのパラメータ設定
		public enum eTab
		{
			Top100,
			MyRanking,
		}
		/// <summary>
		/// Indexed by (int)eTab, so entry 0 belongs to Top100 and entry 1 to MyRanking.
		/// </summary>
		[ArrayEnumLabel(typeof(eTab))][Space(8)]
		public tab_param_t[] m_tabParamArray;

		// 自身の順位格納用ルート
		[Space(8)]
		public Transform m_myRankCellRoot;

		// 自身が3位以下の時にトップ３を一覧の上端に固定するスレッショルド
		[Space(8)]
		public int m_myRankCenteringThreshold = 4;

		// ----データ----
		private CastRankingData[] m_rankingDataArray;
		/// <summary>
		/// Replaced only when a response succeeds; a load does not reset it.
		/// </summary>
		private CastRankingData m_myRankingData;

		// ユーザセルオブジェクト
		private GameObject m_myRankCellObject;
		#endregion インスペクタ公開項目


		//////////////////////////////////////////
		protected override void UiAwake()
		{
			base.UiAwake();
			// Left empty until routine_prepare writes the description.
			m_rankingLabel.text = string.Empty;
		}

		protected override void onStartPreparing()
		{
			StartCoroutine(routine_prepare());
		}

		//////////////////////////////////////////
		// アクションCB
		public void OnClickTop100()
		{
			StartCoroutine(routine_tab_activate(eTab.Top100));
		}

		public void OnClickMyRanking()
		{
			StartCoroutine(routine_tab_activate(eTab.MyRanking));
		}

		public void OnClickBonus()
		{
			// Opens a web view with the help title and the common cast_ranking_help URL; the
			// returned handle is not used.
			var handle = UiWindowFactory.OpenWebView(
					Framework.LocalizationManager.Get("HOME_CAST_RANKING_HELP")
					, PorthosComm.networkData.GetCommonURL("cast_ranking_help")
					, "INFO_WINDOW_CLOSE_1", false);
		}


		//////////////////////////////////////////
		// 以下PRIVATE

		// 初期化処理
		private IEnumerator routine_prepare()
		{
			// 対象キャラ取得
			int character_id = PorthosHome.Instance.castRankingCharacterId;

			// 対象キャラのアイコン設定
			var sprite_data = CommonContainer.FindMiddleIconSpriteData(character_id);
			m_castSprite.atlas = sprite_data.first;
			m_castSprite.spriteName = sprite_data.second;

			// 説明文生成
			CharacterBase chara_base = PorthosComm.GetCharacterBase(character_id);
			string story_name = PorthosComm.GetFairytaleName(chara_base.fairytale_id);
			m_rankingLabel.text = string.Format(Localization.Get("HOME_CAST_RANKING_LABEL"), chara_base.name, story_name);

			// デフォルトTOP100
			yield return StartCoroutine(routine_tab_activate(eTab.Top100));

			// Prepared is set only after the first tab has loaded and been laid out.
			selfPrepared = true;
		}

		// タブアクティベート
		private IEnumerator routine_tab_activate(eTab in_tab)
		{
			if (in_tab == eTab.Top100)
			{
				m_arrowMyRanking.SetActive(false);
				m_arrowTop100.SetActive(true);
			}
			else
			{
				m_arrowMyRanking.SetActive(true);
				m_arrowTop100.SetActive(false);
			}

			// タブ処理：全部殺す
			Array.ForEach(m_tabParamArray, (tab_param_t t) => { t.m_button.isEnabled = false; });

			// データロード
			yield return StartCoroutine(routine_load_ranking_data(in_tab));
			// A null array means the character id was not positive or the request did not succeed.
			// In that case the buttons are re-enabled and the current rows are left as they were.
			if (m_rankingDataArray == null)
			{
				Array.ForEach(m_tabParamArray, (tab_param_t t) => { t.m_button.isEnabled = true; });
				yield break;
			}

			// データ表示前にタブを非アクティブにしておく
			Array.ForEach(m_tabParamArray, (tab_param_t t) => { t.m_rootObj.SetActive(false); });

			// 初回セルオブジェクト表示前に大きさを計算させる
			tab_param_t tab_param = m_tabParamArray[(int)in_tab];
			// Clear destroys the old rows and ResetScrollView recalculates the layout before the
			// new rows appear.
			tab_param.Clear();
			tab_param.ResetScrollView();

			// そしてセルオブジェクト表示
			yield return null;
			// Destroy takes effect at the end of the frame, so the one-frame wait before
			// re-activating the root keeps old rows out of the layout.
			tab_param.m_rootObj.SetActive(true);

			// ランキングセル要素出力
			List<HomeCastRankingCell> cell_list = new List<HomeCastRankingCell>();
			foreach (CastRankingData ranking_data in m_rankingDataArray)
			{
				// One cell per ranking entry, parented to the active tab's grid; each cell fills
				// its labels in its own Start.
				GameObject go = SingletonBase<Framework.UiManager>.Instance.Instantiate(m_cellPrefab, UiManager.TAG_DEFAULT, tab_param.m_grid.transform);
				HomeCastRankingCell cell = go.GetComponent<HomeCastRankingCell>();
				cell.refData = ranking_data;
				cell_list.Add(cell);
			}

			// 上端セルを詰める
			tab_param.ResetScrollView();

			// 自分の順位表示
			if (m_myRankingData != null)
			{
				// A negative rank is shown as "--".
				m_myRank.text = string.Format(Localization.Get("HOME_CAST_RANKING_RANK"), (m_myRankingData.rank >= 0) ? m_myRankingData.rank.ToString() : "--");

				// The own-rank cell is rebuilt on every activation, and the old one is destroyed
				// first so only one stays under m_myRankCellRoot.
				if(m_myRankCellObject != null)
				{
					Destroy(m_myRankCellObject);
				}

				m_myRankCellObject = SingletonBase<Framework.UiManager>.Instance.Instantiate(m_cellPrefab, UiManager.TAG_DEFAULT, this.m_myRankCellRoot);
				HomeCastRankingCell cell = m_myRankCellObject.GetComponent<HomeCastRankingCell>();
				cell.refData = m_myRankingData;
			}

			if (in_tab == eTab.MyRanking && m_myRankingData != null)
			{
				// FindIndex gives -1 when the user's row is absent, and with the default threshold
				// of 4 that fails the check below.
				int idx = cell_list.FindIndex((HomeCastRankingCell cell) =>
				{
					return cell.userId == m_myRankingData.user_id;
				});

				// With the default threshold of 4, rows from index 3 (fourth place) on are
				// centered, while rows in the top three are left at the top edge.
				if (idx >= m_myRankCenteringThreshold - 1)
				{
					yield return StartCoroutine(tab_param.RoutineCentering(cell_list[idx].transform));
				}
			}

			for (int i = 0; i < m_tabParamArray.Length; ++i)
			{
				// Only buttons of tabs other than the active one are enabled, so the active tab
				// cannot be pressed again.
				m_tabParamArray[i].m_button.isEnabled = i != (int)in_tab;
			}
		}

		// ランキングデータ取得
		private IEnumerator routine_load_ranking_data(eTab in_tab)
		{
			var character_id = PorthosHome.Instance.castRankingCharacterId;
			// Reset first so that a non-positive id or a failed request leaves null for the caller
			// to detect.
			m_rankingDataArray = null;

			if(character_id > 0)
			{
				SimServerComm comm = GetComponent<SimServerComm>();
				// The second argument is 1 for MyRanking data and 0 for Top100.
				comm.RequestComm(GameCastRankingInfoRequest.Create(character_id, (in_tab == eTab.MyRanking) ? 1 : 0),
					(bool success, ServerWebResponse response) =>
				{
					if (success)
					{
						GameCastRankingInfoResponse res = response as GameCastRankingInfoResponse;
						m_rankingDataArray = res.event_ranking_list;
						m_myRankingData    = res.my_ranking;
					}
				}
				);

				// Waits until the communication ends before the caller reads the fields set in the
				// callback.
				while (comm.isCommunicating) { yield return null; }
				if (!comm.isSuccess) { yield break; }
			}
		}

		/////////////////

		// タブパラメータクラス
		[System.Serializable] public class tab_param_t
		{
			public GameObject m_rootObj;
			public UIButton m_button;
			public UIGrid m_grid;
			public UICenterOnChild m_centerOnChild;
			public UIScrollView m_scrollView;

			// 初期化
			public void Clear()
			{
				// コンテナ初期化
				List<GameObject> tmp = new List<GameObject>();
				// Every child of the grid is collected and then destroyed.
				for (int i = 0; i < m_grid.transform.childCount; ++i)
					tmp.Add(m_grid.transform.GetChild(i).gameObject);

				tmp.ForEach((GameObject go) =>
				{
					GameObject.Destroy(go);
				});
			}

			// スクロールビュー再設定
			public void ResetScrollView()
			{
				m_grid.Reposition();							// グリッド制御
				m_scrollView.ResetPosition();					// スクロールビュー制御（ドラッグ範囲等）
				m_scrollView.InvalidateBounds();				// スクロールビューバー再計算
			}

			// 中央開放処理
			public IEnumerator RoutineCentering(Transform in_transform)
			{
				if (m_centerOnChild != null)
				{
					// A very large spring strength makes CenterOn move almost at once. The
					// strength is then set to 0, and after one frame the scroll view is pulled
					// back inside its bounds.
					m_centerOnChild.springStrength = 100000f; // 通常値は8
					m_centerOnChild.CenterOn(in_transform);
					m_centerOnChild.springStrength = 0f; // 通常値は8
					yield return null;
					m_scrollView.RestrictWithinBounds(true);
				}
			}
		};
	}
}
