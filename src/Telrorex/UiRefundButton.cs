/*
 * On click, opens the refund URL from the network data through Application.OpenURL.
 */
using UnityEngine;

namespace Telrorex
{
	public class UiRefundButton : MonoBehaviour 
	{
		public void OnClick()
		{
			Application.OpenURL( PorthosComm.networkData.getUrlRefund );
		}
	}
}
