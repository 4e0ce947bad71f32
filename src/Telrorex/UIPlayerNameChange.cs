/*
 * Fills in the name change completion dialog. Set NewPlayerName before isPartyNameChage, because a
 * false value prefixes a newline to the label text that is already set.
 */
using UnityEngine;

namespace Telrorex
{
	public class UIPlayerNameChange : UiDialog
	{
		[Header("- Components")]
		[SerializeField] private UILabel _playerName;
		[SerializeField] private GameObject _partyTextObj;
		
		public string NewPlayerName
		{
			set{ _playerName.text = string.Format(Localization.Get("NAME_INPUT_COMPLETE_MSG"), value); }
		}

		public bool isPartyNameChage
		{
			set
			{ 
				_partyTextObj.SetActive(value);
				if(!value)
				{
					_playerName.text = string.Format("\n{0}", _playerName.text);
				}
			}
		}
	}

}
