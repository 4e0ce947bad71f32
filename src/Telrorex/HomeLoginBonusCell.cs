/*
 * Day cell of the login bonus calendar. Its setters write the day label, toggle the check and
 * next-day objects, and forward the prize to its UiLoginBonusPrize; PopUpReq fires the Animator
 * trigger "on" that HomeLoginBonus uses for today's pop-up.
 */
using UnityEngine;

namespace Telrorex
{
	public class HomeLoginBonusCell : MonoBehaviour
	{
		public UILabel			m_labelDay;
		[Space(8)]
		public GameObject		m_objCheck;
		public GameObject		m_objNext;
		[Space(8)]
		public UiLoginBonusPrize	m_prize;
		[Space(8)]
		public Animator			m_animator;
		
		#region Accessor
		public int day
		{
			set
			{
				// Day 3 is shown as "3 Day".
				m_labelDay.text = value + " Day";
			}
		}

		public bool	check
		{
			get
			{
				return m_objCheck.activeSelf;
			}
		
			set
			{
				m_objCheck.SetActive(value);
			}
		}
	
		public bool	next
		{
			get
			{
				return m_objNext.activeSelf;
			}
		
			set
			{
				m_objNext.SetActive(value);
			}
		}

		public Network.PrizeData	prizeData
		{
			set
			{
				m_prize.prizeData	= value;
			}
		}
		#endregion
		
		public void	PopUpReq()
		{
			m_animator.SetTrigger("on");
		}
	}
}
