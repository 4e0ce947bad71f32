/*
 * Lists the limited missions cleared in the last play. co_Prepare waits until HomeStatics and
 * HomeResultManager exist before marking the window prepared; UiStart then adds one HomeOrderCell
 * per entry of clearLimitedMissionList and lays out the grid.
 */
using UnityEngine;
using System.Collections;
using Framework;

namespace Telrorex
{
	public class HomeOrdersResult : UiWindow
	{
		[Header("- HomeOrdersResult")]
		public GameObject m_cellPrefab;
		public UIScrollView m_scrollView;
		public UIGrid m_grid;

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
			initialize_clear_mission_list();
		}


		/// <summary>
		/// 클리어 목록
		/// </summary>
		void initialize_clear_mission_list()
		{
			var normalMissions = HomeResultManager.Instance.clearLimitedMissionList;

			foreach (var data in normalMissions) {
				var go = UiManager.Instance.Instantiate(m_cellPrefab, UiManager.TAG_DEFAULT, m_grid.transform);
				var cell = go.GetComponent<HomeOrderCell>();
				cell.SetMissionData(HomeMissionTop.eMissionType.Limited, data);
			}

			// Layout is left to the grid's next update through repositionNow, rather than an
			// immediate Reposition call.
			m_grid.repositionNow = true;
			m_scrollView.ResetPosition();
		}

		System.Collections.IEnumerator co_Prepare()
		{
			while (HomeStatics.Instance == null || HomeResultManager.Instance == null) {
				yield return null;
			}

			selfPrepared = true;
		} // prepare()
	}
}
