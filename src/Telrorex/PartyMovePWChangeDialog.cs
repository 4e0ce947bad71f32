/*
 * A notice window that only records that OK was pressed; the code that opened it polls
 * IsOkButtonClicked each frame and closes it.
 */
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	public class PartyMovePWChangeDialog : UiWindow
	{
		/* MEMBER FIELDS
		---------------------------------------------------------------------*/
		public UIButton m_okButton;
		
		bool m_isOkButtonClicked = false;
		public bool IsOkButtonClicked
		{
			get { return this.m_isOkButtonClicked; }
		}

		/* MEMBER FUNCTIONS 
		---------------------------------------------------------------------*/
		public void OnOkButtonClicked()
		{
			// The flag is never reset, so the instance stays acknowledged for the rest of its
			// life.
			m_isOkButtonClicked = true;
		}
	}
}
