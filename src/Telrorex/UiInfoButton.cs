/*
 * Opens a web view of the notice URL, titled with the text of the first UILabel found on this
 * object or its children.
 */
using UnityEngine;

namespace Telrorex
{
	public class UiInfoButton : MonoBehaviour 
	{
		public void OnClick()
		{
			var uiLabel = this.GetComponentInChildren<UILabel>();
			UiWindowFactory.OpenWebView(
				uiLabel.text,	// dialog_title
				PorthosComm.networkData.getUrlNotice,	// url
				null,	// onClosedDelegate
				false,	// closeButtonDisp
				null,	// inforparam
				Framework.UiManager.ePanel.MiddleHigh
			);
		}
	}
}
