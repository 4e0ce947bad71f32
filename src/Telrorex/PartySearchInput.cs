/*
 * A player-name input reused for search: it makes the menu confirm button the active confirm
 * button, is ready at once, and focuses the text field each time it opens.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class PartySearchInput : UIPlayerNameInput
	{
		/* OVERRIDE FUNCTIONS
		---------------------------------------------------------------------*/
		protected override void	onStartPreparing()
		{
			base.m_confirmButton = base.m_confirmButtonMenu;
			selfPrepared = true;
		}

		protected override void	UiOnOpen()
		{
			base.UiOnOpen();
			base.m_inputField.isSelected = true;
		}

		protected override void	UiUpdate()
		{
			base.UiUpdate();
		}
	}
}
