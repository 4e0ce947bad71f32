/*
 * Values run implicitly from None at 0 to YesNo2Msg at 14, so reordering members changes them.
 */
using UnityEngine;
//using Porthos.UI;
using UnityEngine.UI;

namespace Telrorex
{
	public enum eDialog
	{
		None,
		YesNo,
		Confirmation,
		Gacha,
		Order,
		_1button,
		_Itemget,
		_itemuse,
		TutorialHooBalloon,
		NameChangeComplete,
		Error,
		Share,
		ShareRoom,
		YesNoBuyCp,
		YesNo2Msg,
	}
}
