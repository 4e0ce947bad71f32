/*
 * Handles an NGUI OnClick by sending one configured request to HomeManager. The request is either
 * a button ID, or a UI prefab pushed as an overlay, after closing the previous window, or after
 * closing all windows. Nothing is sent when there is no HomeManager instance, when the button ID
 * is Invalid, or when the prefab is null.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{

public class UiHomeClickTrigger : MonoBehaviour 
{
	public enum eCommand
	{
		ButtonID,
		PushUi,
		PopAndPushUi,
		PopAllAndPushUi,
	}

	public eCommand					m_command;
	public Home.eButtonID			m_buttonID;
	public GameObject				m_uiPrefab;

	private void OnClick()
	{
		if ( SingletonBase<HomeManager>.Instance != null )
		{
			switch( m_command )
			{
			case eCommand.ButtonID:
				if ( Home.eButtonID.Invalid != m_buttonID )
				{
					HomeManager.PushButtonIDReq( m_buttonID );
				}
				break;

			case eCommand.PushUi:
				if ( null != m_uiPrefab )
				{
					HomeManager.PushUiReq( m_uiPrefab, Home.ePushUiAction.Overlay );
				}
				break;

			case eCommand.PopAndPushUi:
				if ( null != m_uiPrefab )
				{
					HomeManager.PushUiReq( m_uiPrefab, Home.ePushUiAction.ClosePreviousWindow );
				}
				break;

			case eCommand.PopAllAndPushUi:
				if ( null != m_uiPrefab )
				{
					HomeManager.PushUiReq( m_uiPrefab, Home.ePushUiAction.CloseAllWindow );
				}
				break;
			}
		}
	}

}

}
