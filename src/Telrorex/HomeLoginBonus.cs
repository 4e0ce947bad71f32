/*
 * Builds the login bonus calendar from the bonus that HomeLoginBonusManager staged in currentData.
 * During preparation, initialize lays out one cell per day for the ten-day block that holds the
 * current login. It also shows the message, the limited badge and the first reward, and
 * selfPrepared is set once all of that is in place. After preparation, routine_prepared animates
 * today's cell: its pop-up, then its check mark, then the marker on the following day.
 * UiLoginBonusPrize is a serializable helper, also used by each cell, that reveals a prize object
 * and picks its sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;

namespace Telrorex
{
	public class HomeLoginBonus : UiWindow
	{
		#region private
		/// <summary>
		/// Days per page; login days are grouped into blocks of this size.
		/// </summary>
		private const int c_cellMax = 10;
		#endregion

		[Header("- HomeLoginBonus")]
		public GameObject					m_prefabCell;
		[Space(8)]
		public UIGrid						m_grid;
		[Space(8)]
		public UiLoginBonusPrize			m_prize;
		public UILabel						m_labelPrizeNum;
		[Space(8)]
		public UILabel						m_labelTalk;
		[Space(8)]
		public GameObject					m_objLimited;

		#region private vars
		HomeLoginBonusCell	m_cellToday;
		HomeLoginBonusCell	m_cellNext;
		#endregion
	
		// Call : from manager
		protected override void	UiAwake()
		{
			base.UiAwake();
			// Cleared on wake so no placeholder text shows before initialize sets the message.
			m_labelTalk.text = string.Empty;
		}


		protected override void	onStartPreparing()
		{
			Network.LoginBonus	loginBonus	= HomeLoginBonusManager.currentData.m_loginBonus;
			bool				isSpecial	= HomeLoginBonusManager.currentData.m_isSpecial;

			initialize(loginBonus, isSpecial);

			Fade.Start(Color.clear);

			selfPrepared = true;
		}

		protected override void	onPrepared()
		{
			StartCoroutine(routine_prepared());
		}
		
		void	initialize(Network.LoginBonus in_loginBonus, bool in_isSpecial)
		{
			// Picks the block holding today's login. Example: login_num 13 gives viewSet 1 and
			// viewTop 10; with 15 items, viewBot is 15, so five cells for days 11 to 15 are made.
			// The last block may hold fewer than ten.
			int viewSet	= (in_loginBonus.login_num - 1) / c_cellMax;
			int viewTop	= viewSet * c_cellMax;
			int viewBot = Mathf.Min(viewTop + c_cellMax, in_loginBonus.item_list.Length);
			int count = viewBot - viewTop;

			List<HomeLoginBonusCell> list = new List<HomeLoginBonusCell>();
			
			for (int i = 0; i < count; i++)
			{
				Network.BonusItem	item	= in_loginBonus.item_list[viewTop + i];
				
				GameObject	cellObj	= UiManager.Instance.Instantiate(m_prefabCell, UiManager.TAG_DEFAULT, UiManager.ePanel.Middle);
				m_grid.AddChild(cellObj.transform);
				
				HomeLoginBonusCell	cell	= cellObj.GetComponent<HomeLoginBonusCell>();
				cell.day			= viewTop + i + 1;
				cell.check			= (item.is_mark > 0);
				cell.next			= false;
				cell.prizeData		= item.prize;
				
				list.Add(cell);
			}

			// Position of today inside the block: for login_num 13 this is 13 - 10 - 1 = 2, the
			// day-13 cell. login_num must be at least 1 and inside the block's items, or list[idx]
			// throws.
			int idx = (in_loginBonus.login_num - (viewSet*c_cellMax)) - 1;
			m_cellToday			= list[idx];
			// Hidden here so routine_prepared can show it after the pop-up.
			m_cellToday.check	= false;			// isMarking
				
			// On the last cell of a block there is no next cell, so m_cellNext stays null and
			// routine_prepared skips the marker.
			int next = idx + 1;
			if ( next < list.Count )
			{
				m_cellNext		= list[next];
			}
				
			m_objLimited.SetActive(in_isSpecial);

			m_labelTalk.text = in_loginBonus.message;

			// Only the first reward entry is shown; an empty reward array throws here.
			Network.PrizeData	prizedata	= in_loginBonus.reward[0].prize;

			m_prize.prizeData		= prizedata;
			// Uses a grouping separator, so 12000 becomes "12,000" in cultures that group with
			// commas.
			m_labelPrizeNum.text	= prizedata.prize_num.ToString("#,0");
		}

		IEnumerator	routine_prepared()
		{
			// Timed sequence: after 0.5 s the pop-up, after 0.25 s more the check mark, after
			// another 0.25 s the next-day marker if there is one.
			yield return new WaitForSeconds(0.5f);
			m_cellToday.PopUpReq();

			yield return new WaitForSeconds(0.25f);
			m_cellToday.check	= true;

			if (m_cellNext != null)
			{
				yield return new WaitForSeconds(0.25f);
				m_cellNext.next	= true;
			}
		}
	}



	[System.Serializable]
	public class UiLoginBonusPrize
	{
		public GameObject	m_objPrize;
		public UISprite		m_spritePrize;

		public Network.PrizeData	prizeData
		{
			// Write-only: assigning a prize activates the prize object and sets the sprite that
			// HomeStatics names for that prize.
			set
			{
				m_objPrize.SetActive(true);
				m_spritePrize.spriteName	= HomeStatics.PrizeDataToSpriteName(value);
			}
		}
	}
}
