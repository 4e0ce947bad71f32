/*
 * Opens the NoahParty account registration flow from a button, or shows a confirmation dialog
 * instead when the account is already registered.
 */
using UnityEngine;
using Telrorex.Network;

namespace Telrorex
{
	public class HomeCodeInput : UiWindow
	{
		// 「NoahParty」ボタン押下時
		public void OnClickParty()
		{
			if( Framework.SingletonBase<NoahPartyManager>.Instance.IsRegisteredAccount() )
			{
				// NoahParty連携済の場合メッセージ表示
				UiDialogFactory.OpenConfirmation( "MENU_TAKE_OVER", "MENU_TAKE_OVER_ALREADY_REGISTER", Framework.UiManager.ePanel.Middle );
			}
			else
			{
				// NoahParty ID管理画面へ
				StartCoroutine( Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_OpenRegisterAccount() );
			}
		}
	}
}
