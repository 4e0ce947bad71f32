/*
 * Singleton that picks the login bonus to show and opens its window. routine_open_window waits
 * until HomeManager is initialized and idle, then takes one bonus from the normal queue or, only
 * when that is empty, from the special queue. It stores the bonus in m_currentData, which
 * HomeLoginBonus reads through currentData. With a bonus it pushes the window as an overlay; with
 * none it pops the UI. The routine runs on Start and again on each OnUiWindowWake, so queued
 * bonuses are taken one per run until both queues are empty.
 */
using UnityEngine;
using System.Collections;
using Framework;

namespace Telrorex
{
	public class HomeLoginBonusManager : SingletonBase<HomeLoginBonusManager>
	{
		public class current_data_t
		{
			public Network.LoginBonus	m_loginBonus;
			public bool					m_isSpecial;
		}

		public GameObject m_prefabLoginBonus;

		private current_data_t	m_currentData	= new current_data_t();

		#region accessor
		/// <summary>
		/// Null when no instance exists.
		/// </summary>
		public static current_data_t	currentData
		{ get { return (SingletonBase<HomeLoginBonusManager>.Instance != null) ? SingletonBase<HomeLoginBonusManager>.Instance.m_currentData : null; } }
		#endregion

		void	Start()
		{
			StartCoroutine(routine_open_window());
		}

		protected override void OnSingletonAwake()
		{
		}

		protected override void OnSingletonDestroy()
		{
			// Releases the busy state on HomeManager when this manager is destroyed.
			HomeManager.Instance.ClearChildBusy();
		}
		
		void	OnUiWindowWake()
		{
			StartCoroutine(routine_open_window());
		}
		
		IEnumerator	routine_open_window()
		{
			while ( (HomeManager.isInitialized == false) || (HomeManager.Instance.isCommandExecuting == true) )
			{
				yield return null;
			}

			// Reset so a bonus from an earlier run is never shown twice.
			m_currentData.m_loginBonus = null;
			m_currentData.m_isSpecial = false;

			// 通常ﾛｸﾞｲﾝ特典
			if ( m_currentData.m_loginBonus == null )
			{
				if ( PorthosComm.networkData.loginBonus.normalQueue.Count > 0 )
				{
					m_currentData.m_loginBonus = PorthosComm.networkData.loginBonus.normalQueue.Dequeue();
				}
			}

			// 限定ﾛｸﾞｲﾝ特典
			if ( m_currentData.m_loginBonus == null )
			{
				if ( PorthosComm.networkData.loginBonus.specialQuene.Count > 0 )
				{
					m_currentData.m_loginBonus = PorthosComm.networkData.loginBonus.specialQuene.Dequeue();
					// Only special-queue bonuses set this; HomeLoginBonus uses it for the limited
					// badge.
					m_currentData.m_isSpecial = true;
				}
			}

			// ﾛｸﾞｲﾝ特典ﾃﾞｰﾀがあれば開く
			if ( m_currentData.m_loginBonus != null )
			{
				HomeManager.PushUiReq(m_prefabLoginBonus, Home.ePushUiAction.Overlay);
			}
			// なければﾎｰﾑへ戻る
			else
			{
				HomeManager.PopUiReq();
			}
		}
	}
}
