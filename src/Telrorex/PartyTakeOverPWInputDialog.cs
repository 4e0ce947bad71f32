/*
 * A password dialog with an input field and a Confirm flag; nothing in the class sets the flag, so
 * outside code both sets and reads it.
 */
using UnityEngine;

namespace Telrorex
{
	public class PartyTakeOverPWInputDialog : UiDialog
	{
		/* MEMBER FIELDS
		---------------------------------------------------------------------*/
		public UIInput m_passwordInput;
		bool m_confirm = false;
		
		/* MEMBER PROPERTIES
		---------------------------------------------------------------------*/
		public bool Confirm
		{
			get { return m_confirm; }
			set { m_confirm = value; }
		}
	}
}
