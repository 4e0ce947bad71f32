/*
 * A party screen button cell whose label text and icon sprite both come from one invitation icon
 * type, and which passes clicks on through a delegate.
 */
using UnityEngine;

namespace Telrorex {
	public class PartyInvitationCell : MonoBehaviour
	{
		/* DELEGATES & EVENTS
		---------------------------------------------------------------------*/
		public delegate void OnClickInvitationCell(PartyInvitationCell cell);
		/// <summary>
		/// A public delegate field, so callers can add or replace handlers; a click with no handler
		/// does nothing.
		/// </summary>
		public OnClickInvitationCell onInvitationCellClicked;

		/* MEMBER FIELDS
		---------------------------------------------------------------------*/
		[SerializeField] UILabel _name;
		[SerializeField] UISprite _icon;
		PartyDef.ePartyIcon _invitationButtonType;

		/* MEMBER PROPERTIES
		---------------------------------------------------------------------*/
		public string Name {
			get { return _name.text; }
			set { _name.text = value; }
		}

		public string Icon {
			get { return _icon.spriteName; }
			set { _icon.spriteName = value; }
		}

		public PartyDef.ePartyIcon InvitationButtonType {
			get { return _invitationButtonType; }
			set { _invitationButtonType = value; }
		}

		/* MEMBER FUNCTIONS
		---------------------------------------------------------------------*/
		public void SetCellInfo(PartyDef.ePartyIcon in_invitationButtonType)
		{
			// The type is stored first and the localized text and sprite name are derived from it,
			// so all three match. Name and Icon write straight through to the serialized label and
			// sprite.
			this.InvitationButtonType = in_invitationButtonType;
			this.Name = PartyDef.GetLocalizeButtonText(in_invitationButtonType);
			this.Icon = PartyDef.GetSpriteName(in_invitationButtonType);
		}

		public void OnCellClicked()
		{
			if (onInvitationCellClicked != null) {
				onInvitationCellClicked(this);
			}
		}
	}
}
