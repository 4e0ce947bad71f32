/*
 * A password entry window whose submit button is enabled only for input of 4 to 8 characters;
 * submitting sets IsConfirmed, which the caller polls before reading the input field.
 */
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	public class PartyMovePWInputDialog : UiWindow
	{
		/* MEMBER FIELDS
		---------------------------------------------------------------------*/
		public UIInput		m_passwordInput;
        public UIButton		m_submitButton;

		bool				m_isConfirmed = false;
		
		/* MEMBER PROPERTIES
		---------------------------------------------------------------------*/	
		public bool IsConfirmed {
			get {return m_isConfirmed;}
		}

		/* UNITY CALLBACKS
		---------------------------------------------------------------------*/
		protected override void	onStartPreparing()
		{
			// Starts disabled because the field starts empty.
			m_submitButton.isEnabled = false;
			selfPrepared = true;
		}

		/* EVENT CALLBACKS 
		---------------------------------------------------------------------*/
		public void onPasswordLabelChanged()
		{
			m_submitButton.isEnabled = ((m_passwordInput.value.Length >= 4) && (m_passwordInput.value.Length <= 8));
		}

		// 送信
		public void onSubmitClicked()
		{
			// Submit checks only the lower bound; the upper bound is enforced only through the
			// button's enabled state.
			if (m_passwordInput.value.Length < 4) {
				return;
			}

			m_isConfirmed = true;
		}
	}
}
