/*
 * A friend list cell for search results: after the base update it also writes the entry's invite
 * ID into an extra label, and leaves that label unchanged when no data is bound.
 */
using UnityEngine;
using Telrorex.Network;

namespace Telrorex
{
	public class PartyFriendSearchResultCell : PartyFriendListCell
	{
		/* MEMBER FIELDS
		---------------------------------------------------------------------*/
		public UILabel	m_inviteIDLabel;

		/* OVERRIDE FUNCTIONS
		---------------------------------------------------------------------*/
		public override void UpdateCell()
		{
			base.UpdateCell();

			if (RefData != null) {
				this.m_inviteIDLabel.text = RefData.invite_id;
			}
		}
	}
}
