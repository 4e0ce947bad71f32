/*
 * Values run implicitly from None at 0 to MissionList at 6.
 */
using UnityEngine;
//using Porthos.DB;

namespace Telrorex
{
	public enum eWindow
	{
		None,
		WebView,
		CharaInfo,
		GachaListInformation,
		RankingUp,
		WebViewCheckBox,
		MissionList,
	}
}
