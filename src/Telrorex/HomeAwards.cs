/*
 * Window that shows one user's awards. When preparing starts, it requests that user's award data
 * through a temporary SimServerComm, waits for the reply, then builds one icon per award in the
 * grid and marks itself prepared. Tapping an icon's award runs OnPush, which for the logged-in
 * user's own awards toggles the BGM named by the award's tap parameter. That BGM is stopped when
 * the window is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Framework;
//using Porthos.Resource.Ui;
//using Porthos.Resource.UiPrefab;
using Telrorex;
using Telrorex.Network;

namespace Telrorex
{
	public class HomeAwards:UiWindow
	{

		[SerializeField]
		private GameObject m_awardPrefab;

		[SerializeField]
		private UIScrollView m_scrollView;
		[SerializeField]
		private UIGrid m_grid;

		/// <summary>
		/// Must be set before preparing starts, since co_prepare requests awards for this id.
		/// </summary>
		private int m_user_id;

		private List<Award> m_award_list = new List<Award>();
		private Framework.sound.HandleOfBGM m_bgmHandle;

		public int userID
		{
			get{ return m_user_id; }
			set{ m_user_id = value; }
		}

		protected override void UiAwake()
		{
			base.UiAwake ();
		}

		protected override void onStartPreparing ()
		{
			StartCoroutine (co_prepare ());
		}

		protected override void UiOnDestroy()
		{
			if(m_bgmHandle != null)
			{
				m_bgmHandle.Stop();
			}
			base.UiOnDestroy ();
		}

		/// <summary>
		/// アワードのボタンが押された際の処理
		/// </summary>
		/// <param name="in_id">押されたアワードのID</param>
		public void OnPush(int in_id)
		{
			// Taps on another user's awards are ignored.
			if(userID != PorthosComm.userData.user_id)
			{
				return;
			}
			// An id not in the list falls back to the first award.
			var index			= m_award_list.FindIndex(d=>d.id == in_id);
			if(index < 0)
			{
				index			= 0;
			}
			var award			= m_award_list[index];

			switch(award.tap_effect)
			{
				case 0:
				default:
				break;

				case 1:	//効果音
				// Tap effect 1 toggles: it starts the BGM when none is playing and stops it when
				// it is.
				if((m_bgmHandle == null) || (m_bgmHandle.status != Framework.sound.ePlayerStatus.Playing))
				{
					m_bgmHandle = Framework.BgmManagerBase.Play(award.tap_param);
				}else
				{
					m_bgmHandle.Stop();
				}
				break;

			}
		}

		IEnumerator co_prepare()
		{
			m_award_list.Clear();
			// アワードデータの取得処理
			Framework.SimServerComm comm		= this.gameObject.AddComponent<Framework.SimServerComm>();

			comm.RequestComm (
				GameUserAwardDataRequest.Create(userID),
				(bool success, Framework.ServerWebResponse response) =>
				{
					// A failed request or a response of another type adds nothing, so the window
					// still finishes preparing with an empty grid.
					GameUserAwardDataResponse	get_data		= null;
					if(success)
					{
						get_data		= response as GameUserAwardDataResponse;
					}

					if(get_data != null)
					{
						m_award_list.AddRange(get_data.award_list);
					}
				});

			while( comm.isCommunicating )
			{
				yield return 0;
			}

			GameObject.Destroy( comm );


			//取得したデータからアワードアイコンを作る
			foreach(var award in m_award_list)
			{
				GameObject go				= UiManager.Instance.Instantiate(m_awardPrefab,UiManager.TAG_DEFAULT,
				                                                                  m_grid.transform);

				UiAwardIcon award_icon			= go.GetComponent<UiAwardIcon>();
				award_icon.Id				= award.id;

				var award_base              = PorthosComm.networkData.GetAwardBase(award.id);
				award_icon.Path				= award_base.file_name;
				award_icon.Parent			= this;

			}

			// The grid is repositioned after all icons are added, then the scroll view is reset
			// and its bounds recomputed to fit the new content.
			m_grid.Reposition();
			m_scrollView.ResetPosition();
			m_scrollView.InvalidateBounds();

			selfPrepared				= true;
		}
	}
}
