/*
 * Shows the friend requests that are waiting for approval. Preparing fetches the list from the
 * server and copies it into m_friendApprovalList inside the request callback. It then builds one
 * approval cell per entry and marks the window prepared. Both finish events of every cell go to
 * one handler, which removes the entry and its cell. The handler then refreshes the grid layout,
 * the empty-or-list visibility, the count and the request number on the friend menu top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//using UI;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	public class PartyFriendApprovalList : UiWindow
	{
		//
		// ApprovalList
		//
		[Header("- ApprovalList")]
		public UIScrollView m_scrollView;

		public UIGrid m_grid;

		public UILabel m_numberOfPeople;

		//
		// Prefabs
		//
		[Header("- Prefabs")]
		public GameObject m_applovalListCellPrefab;

		//
		// Objects
		//
		[Header("- Objects")]
		public GameObject m_friendListObj;
		public GameObject m_noFriendObj;

		//
		// ViewTop
		//
		GameObject m_friendMenuTopObj = null;

		// 
		// 承認待ちのフレンドのリスト
		// 
		private List<FriendData> m_friendApprovalList = new List<FriendData>();


		//
		// 初期化処理
		//
		protected override void onStartPreparing()
		{
			StartCoroutine(requestFriendApprovalData());
		}


		//
		// サーバーから承認待ちリストをもらってくる
		//
		private IEnumerator requestFriendApprovalData()
		{
			var comm = gameObject.AddComponent<SimServerComm>();
			{
				GameFriendWaitApprovalListResponse resp = null;

				comm.RequestComm(GameFriendWaitApprovalListRequest.Create(),
				                 (success, response) =>
				        		{
									if (success == false)
									{
										return;
									}

									resp = response as GameFriendWaitApprovalListResponse;
									if (resp == null)
									{
										return;
									}

									// Cleared only once a typed response arrives, so a failed
									// request keeps the current entries; a null user_list leaves
									// the list empty.
									m_friendApprovalList.Clear();

									if (resp.user_list == null)
									{
										return;
									}

									for (int i = 0; i < resp.user_list.Length; ++i)
									{
										m_friendApprovalList.Add(resp.user_list[i]);
									}
				       			}
				);

				while (comm.isCommunicating)
				{
					yield return null;
				}
				Destroy(comm);

				// リストセルを作成
				foreach (FriendData friend_data in m_friendApprovalList)
				{
					GameObject cell_obj = UiManager.Instance.Instantiate(m_applovalListCellPrefab, UiManager.TAG_DEFAULT, m_grid.transform);
					PartyFriendApprovalCell cell = cell_obj.GetComponent<PartyFriendApprovalCell>();
					// Approval and rejection both end with the friend leaving the list, so both
					// events share one handler.
					cell.onFinishedApproval += callbackOnFinished;
					cell.onFinishedRejecting += callbackOnFinished;

					// リストセルの情報をセットアップ
					cell.gameObject.SetActive(true);
					cell.UpdateCell(friend_data);
				}

				// UIを調整
				m_grid.repositionNow = true;
				m_grid.Reposition();
				m_scrollView.ResetPosition();

				// 表示/非表示のフラグシステム
				updateUI();
				updateFriendMenuTop();

				// Stored even when resp is null, which is the case when the request failed or
				// returned another type.
				PorthosComm.networkData.Set(resp);
				this.selfPrepared = true;	//UiWindowの中にある変数
			}
		}


		//
		// 承認/拒否した時のコールバック
		//
		private void callbackOnFinished(PartyFriendApprovalCell cell)
		{
			// リストから、このセルを削除して
			m_friendApprovalList.Remove(cell.RefData);

			// このオブジェクトを削除
			cell.transform.parent = null;
			// The cell is unparented first because Destroy takes effect only at the end of the
			// frame, so Reposition would otherwise still lay it out as a grid child.
			Destroy(cell.gameObject);

			// リストを更新
			m_grid.repositionNow = true;
			m_grid.Reposition();
			m_scrollView.ResetPosition();

			// 表示/非表示のフラグシステム
			updateUI();
			updateFriendMenuTop();

			//フレンド承認/拒否の場合
			PorthosComm.networkData.AcceptOrDenyFriendRequest();
		}


		//
		// UIの表示/非表示の操作
		//
		private void updateUI()
		{
			//全員
			m_noFriendObj.SetActive(m_friendApprovalList.Count <= 0);
			m_friendListObj.SetActive(m_friendApprovalList.Count > 0);
			// Example: with 3 requests waiting, the format receives 3 and
			// PartyDef.MAX_APPROVAL_COUNT; with 0 requests the no-friend object is shown instead
			// of the list.
			m_numberOfPeople.text = string.Format(LocalizationManager.Get("PARTY_APPROVAL_COUNT"), m_friendApprovalList.Count, PartyDef.MAX_APPROVAL_COUNT);
		}


		//
		// フレンドリスト画面の上の表示
		//
		private void updateFriendMenuTop()
		{
			// Looks up the menu top by its instantiated name once and caches it; if it isn't there
			// yet, nothing is updated and the lookup is tried again on the next call.
			if (!m_friendMenuTopObj)
			{
				m_friendMenuTopObj = GameObject.Find("PartyFriendMenuTop(Clone)");
				if (!m_friendMenuTopObj)
				{
					return;
				}
			}

			//UI更新
			PartyFriendMenuTop menuTopScript = m_friendMenuTopObj.GetComponent<PartyFriendMenuTop>();
			menuTopScript.FriendRequestNum = m_friendApprovalList.Count;
		}
	}
}
